using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace ResourceMan
{
	/// <summary>
	/// Contexts are used to make up an ordered collection of themes, to query when
	/// attempting to load logical filenames
	/// </summary>
	[Serializable]
	public class Context : ISerializationCallbackReceiver
	{
		private int toStringHash;
		[SerializeField]
		private List<string> themeOrder = new List<string>();
		[SerializeField]
		private string toString = "";

		/// <summary>
		/// Creates a new ThemeOrder object and passes the individual theme names 
		/// to pThemeOrder. Theme Names are sepearted by a period '.'
		/// It calculates the toString() representation and the hash code value up front.
		/// </summary>
		/// <param name="pThemeOrder">P theme order.</param>
		public Context(string pThemeOrder)
		{
			// "base.winter" becomes ["base", "winter"]. A null argument throws.
			Init(pThemeOrder.Split('.'));
		}

		public int count
		{
			get
			{
				return this.themeOrder == null ? 0 : themeOrder.Count;
			}
		}

		public string this[int pIndex]
		{
			get
			{
				return themeOrder[pIndex];
			}
		}

		private void Init(IEnumerable<string> pThemeOrder)
		{
			themeOrder = new List<string>(pThemeOrder);
			toString = ThemeOrderToString(themeOrder);
			CreateHashes();
		}

		/// <summary>
		/// The hash is not serialized; it is rebuilt from the serialized string, which must stay in
		/// step with themeOrder.
		/// </summary>
		public void OnAfterDeserialize()
		{
			CreateHashes();
		}

		public void OnBeforeSerialize()
		{

		}

		private void CreateHashes()
		{
			toStringHash = toString.GetHashCode();
		}

		public static string ThemeOrderToString(List<string> pThemeOrder)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < pThemeOrder.Count; i++)
			{
				// Names are not escaped, so ["a.b"] and ["a", "b"] give the same string and
				// compare equal.
				if (pThemeOrder[i].Trim() != pThemeOrder[i])
					throw new Exception("leading or trailing Whitespace found in theme name - this is likely to be a mistake and will break comparisons between Context objects");
				if (i > 0)
					sb.Append(".");
				sb.Append(pThemeOrder[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="ResourceMan.Context"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="ResourceMan.Context"/>.</returns>
		public override string ToString()
		{
			return toString;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			Context other = obj as Context;
			if (other == null)
				return false;
			// this must come first, for performance reasons, as the hash code is cheaper to
			// calculate, it will often immediatelly determine the equality
			// letting .Equals run will ensure the expensive toString check is called to
			// assertain equality in the rare event that the hash codes are the same
			return toStringHash == other.toStringHash && toString == other.toString;
		}

		public bool Equals(Context other)
		{
			if (other == null)
				return false;
			return toStringHash == other.toStringHash && toString == other.toString;
		}

		public override int GetHashCode()
		{
			return toStringHash;
		}

		public static bool IsNullOrEmpty(Context pContext)
		{
			return pContext == null || pContext.count == 0;
		}

	}
}
