/*
 * Attribute that records filter settings for a field: a path prefix, a suffix that defaults to
 * ".prefab", a substring to contain, and theme names to include or exclude. Values are set once
 * through the constructor and are read-only afterwards. ToString renders all five settings as one
 * braced line.
 */
using System.Text;
using UnityEngine;

namespace ResourceMan
{
	public class ResManAsset : PropertyAttribute
	{
		/// <summary>
		/// Every parameter is optional, so a bare attribute sets suffix to ".prefab" and leaves the
		/// other four null.
		/// </summary>
		public ResManAsset(string prefix = null, string suffix = ".prefab", string contains = null, string[] includeThemes = null, string[] excludeThemes = null)
		{
			this.prefix = prefix;
			this.suffix = suffix;
			this.contains = contains;
			this.includeThemes = includeThemes;
			this.excludeThemes = excludeThemes;
		}

		public string prefix
		{
			get;
			private set;
		}

		public string suffix
		{
			get;
			private set;
		}

		public string contains
		{
			get;
			private set;
		}

		public string[] includeThemes
		{
			get;
			private set;
		}

		public string[] excludeThemes
		{
			get;
			private set;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			sb.Append("prefix: ");
			sb.Append(prefix);
			sb.Append(" suffix: ");
			sb.Append(suffix);
			sb.Append(" contains: ");
			sb.Append(contains);
			sb.Append(" includeThemes: ");
			// A null array prints nothing after its label; entries are joined with ", ", so
			// {"a","b"} gives "a, b" with no trailing comma.
			if (includeThemes != null)
			{
				for (int i = 0; i < includeThemes.Length; i++)
				{
					sb.Append(includeThemes[i]);
					if (i < includeThemes.Length - 1)
						sb.Append(", ");
				}
			}
			sb.Append(" excludeThemes: ");
			if (excludeThemes != null)
			{
				for (int i = 0; i < excludeThemes.Length; i++)
				{
					sb.Append(excludeThemes[i]);
					if (i < excludeThemes.Length - 1)
						sb.Append(", ");
				}
			}
			sb.Append("}");
			return sb.ToString();
		}

	}
}
