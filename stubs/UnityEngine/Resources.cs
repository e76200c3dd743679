// Stand-in for Unity's engine (not the engine): Resources and AssetBundle read assets from folders on
// disk. A folder named Resources beside the running program holds the Resources assets, and a bundle
// is a folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Loads assets by '/'-separated path without extension, from the Resources folder beside the
	/// program.
	/// </summary>
	public static class Resources
	{
		private static readonly string[] kTextExtensions = { ".txt", ".json", ".xml", ".csv", ".bytes" };

		public static Object Load(string path, Type systemTypeInstance)
		{
			return LoadFromFolder(Path.Combine(AppContext.BaseDirectory, "Resources"), path, systemTypeInstance);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>
		/// The first file at the path, with any extension, that loads as the asked type; else null.
		/// </summary>
		internal static Object LoadFromFolder(string folder, string path, Type type)
		{
			string file = Path.Combine(folder, path);
			string directory = Path.GetDirectoryName(file);
			string fileName = Path.GetFileName(file);
			if (!Directory.Exists(directory))
				return null;
			foreach (string candidate in Directory.GetFiles(directory))
			{
				if (Path.GetFileNameWithoutExtension(candidate) != fileName)
					continue;
				Object asset = ReadAsset(candidate);
				if (type.IsInstanceOfType(asset))
					return asset;
			}
			return null;
		}

		/// <summary>
		/// A .prefab file loads as a GameObject, a text file as a TextAsset and any other file as a
		/// plain Object, each named after the file.
		/// </summary>
		private static Object ReadAsset(string file)
		{
			string extension = Path.GetExtension(file).ToLowerInvariant();
			Object asset;
			if (extension == ".prefab")
				asset = ReadPrefab(file);
			else if (Array.IndexOf(kTextExtensions, extension) >= 0)
				asset = new TextAsset(File.ReadAllText(file));
			else
				asset = new Object();
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		/// <summary>
		/// A prefab file lists what lies under its root object, a line each, one tab deeper per
		/// level: a child object's name, or "(missing script)" for a missing script on the object
		/// above it.
		/// </summary>
		private static GameObject ReadPrefab(string file)
		{
			List<GameObject> levels = new List<GameObject> { new GameObject("") };
			foreach (string line in File.ReadAllLines(file))
			{
				string entry = line.TrimStart('\t');
				if (entry.Length == 0)
					continue;
				int depth = line.Length - entry.Length;
				GameObject parent = levels[depth];
				if (entry == "(missing script)")
				{
					parent.AddMissingScript();
					continue;
				}
				GameObject child = new GameObject(entry);
				child.transform.SetParent(parent.transform);
				levels.RemoveRange(depth + 1, levels.Count - depth - 1);
				levels.Add(child);
			}
			return levels[0];
		}
	}

	/// <summary>
	/// A bundle of assets: here a folder, whose files are looked up as Resources looks up its own.
	/// </summary>
	public class AssetBundle : Object
	{
		private string folder;

		public static AssetBundle LoadFromFile(string path)
		{
			if (!Directory.Exists(path))
				return null;
			AssetBundle bundle = new AssetBundle();
			bundle.folder = path;
			bundle.name = Path.GetFileName(Path.TrimEndingDirectorySeparator(path));
			return bundle;
		}

		public Object LoadAsset(string name, Type type)
		{
			return Resources.LoadFromFolder(folder, name, type);
		}
	}
}
