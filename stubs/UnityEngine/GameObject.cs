// Stand-in for Unity's engine (not the engine): GameObject, Component and Transform, enough to walk a
// hierarchy and find missing scripts.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An object in a hierarchy. A null entry among its components stands for a missing script.
	/// </summary>
	public class GameObject : Object
	{
		private List<Component> components = new List<Component>();

		public GameObject(string pName)
		{
			name = pName;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
		}

		public Transform transform
		{
			get;
			private set;
		}

		/// <summary>
		/// Adds a null component, as Unity shows a script whose class is gone.
		/// </summary>
		public void AddMissingScript()
		{
			components.Add(null);
		}

		/// <summary>
		/// Every component of type T; a missing script is a null entry among Components and Objects.
		/// </summary>
		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in components)
			{
				// a missing script answers for the types that it could have been
				if (component == null ? typeof(T).IsAssignableFrom(typeof(Component)) : component is T)
					found.Add((T)(object)component);
			}
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject
		{
			get;
			internal set;
		}
	}

	/// <summary>
	/// Holds an object's children in order.
	/// </summary>
	public class Transform : Component
	{
		private List<Transform> children = new List<Transform>();

		public int childCount
		{
			get
			{
				return children.Count;
			}
		}

		public Transform GetChild(int pIndex)
		{
			return children[pIndex];
		}

		public void SetParent(Transform pParent)
		{
			pParent.children.Add(this);
		}
	}
}
