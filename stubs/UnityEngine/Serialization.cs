// Stand-in for Unity's engine (not the engine): the attribute and serialization types src/ uses.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Base of the attributes that the editor draws fields with.
	/// </summary>
	public abstract class PropertyAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks a private field for Unity's serializer.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Called by Unity's serializer around writing and filling an object's fields.
	/// </summary>
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();

		void OnAfterDeserialize();
	}
}
