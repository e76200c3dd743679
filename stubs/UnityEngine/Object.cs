// Stand-in for Unity's engine (not the engine): Object and TextAsset as src/ uses them.
namespace UnityEngine
{
	/// <summary>
	/// Base of every asset. Like Unity's, it converts to bool, and a null reference reads false.
	/// </summary>
	public class Object
	{
		public string name
		{
			get;
			set;
		}

		public static implicit operator bool(Object pObject)
		{
			return !ReferenceEquals(pObject, null);
		}
	}

	/// <summary>
	/// A text file loaded as an asset.
	/// </summary>
	public class TextAsset : Object
	{
		public TextAsset(string pText)
		{
			text = pText;
		}

		public string text
		{
			get;
			private set;
		}
	}
}
