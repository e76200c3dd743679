using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResourceMan
{
	/// <summary>
	/// One registered theme, mapping each listed resMan path to the path it is loaded from.
	/// </summary>
	public class ThemeView
	{

		public ThemeView(string name, ThemeData data, AssetBundle bundle = null)
		{
			this.name = name;
			assetBundle = bundle;
			int numFiles = data.files.Count;
			files = new Dictionary<string, FileEntry>(numFiles);
			for (int i = 0; i < numFiles; i++)
			{
				// In Resources theme "winter", "items/sword.prefab" loads from
				// "winter/items/sword". Bundle themes use the extensionless path alone.
				FileEntry entry = new FileEntry(data.files[i], assetBundle == null ? name + "/" : "");
				files.Add(data.files[i], entry);
			}
		}

		public class FileEntry
		{
			public FileEntry(string resManPath, string unityPathPrefix)
			{
				this.resManPath = resManPath;

				// determine extension-less path
				int idx = resManPath.LastIndexOf('.');
				if (idx < resManPath.LastIndexOf('/'))
					idx = -1;

				if (idx == -1)
				{
					extensionlessPath = resManPath;
				}
				else
				{
					extensionlessPath = resManPath.Substring(0, idx);
				}

				unityPath = unityPathPrefix + extensionlessPath;
			}

			public string resManPath
			{
				get;
				private set;
			}

			public string extensionlessPath
			{
				get;
				private set;
			}

			public string unityPath
			{
				get;
				private set;
			}
		}

		public string name
		{
			get;
			private set;
		}

		public AssetBundle assetBundle
		{
			get;
			private set;
		}


		public Dictionary<string, FileEntry> files
		{
			get;
			private set;
		}

		public bool HasFile(string resManPath)
		{
			return files.ContainsKey(resManPath);
		}

		/// <summary>
		/// Attempts to load the file from the theme's asset bundle, or from resources
		/// when the theme has no asset bundle
		/// </summary>
		/// <param name="resManPath"></param>
		/// <param name="assetType"> Used by asset files to specify a specific asset type</param>
		/// <param name="obj"></param>
		/// <returns>
		///  true  - the file is listed in the theme and was loaded
		///  false - the file is not listed in the theme
		///  an exception is thrown when a listed file loads as null
		/// </returns>
		public bool TryLoadFile(string resManPath, Type assetType, out UnityEngine.Object obj)
		{
			// resman paths must not start with / as it can't sort that data quick enough
			// in run time
			if (resManPath[0] == '/')
				throw new Exception("Res man paths cannot start with '/' as it takes too long to sort. Strip folder slashes earlier. Path: " + resManPath);

			// An empty path would throw on the index above; the ResMan callers reject empty paths
			// before calling.
			FileEntry fileEntry;
			if (files.TryGetValue(resManPath, out fileEntry))
			{
				// Uses Unity's bool conversion, so a destroyed bundle reads as false and the
				// Resources branch runs.
				if (assetBundle)
				{
					obj = assetBundle.LoadAsset(fileEntry.unityPath, assetType);
				}
				else
				{
					obj = Resources.Load(fileEntry.unityPath, assetType);
				}

				if (obj == null)
				{
					throw new Exception("Asset was in ResMan file list, but returned null when loaded. Try \"ResMan->Refresh Asset Indexes\". \nAsset:" +
						fileEntry.resManPath + " in theme:" + name + ". Possibly expected type:" + assetType + " does not exist on object");
				}

				// Perform corruption checking in development mode
				if (ResMan.Instance.debug)
				{

					// An object whose type is exactly UnityEngine.Object is only logged as corrupt
					// and is still returned.
					if (obj.GetType() == typeof(UnityEngine.Object))
					{
						Debug.LogError(string.Format("[Resman] Corrupt asset found in theme: {0} when loading: {1} ", name, resManPath), obj);
					}

					if (obj is GameObject)
					{
						List<string> missingMonobehaviors = new System.Collections.Generic.List<string>();
						Util.CalculateMissingMonobehvaiours((GameObject)obj, ref missingMonobehaviors);
						if (missingMonobehaviors.Count > 0)
						{
							Debug.LogWarning(string.Format("[Resman] Asset has {0} missing MonoBehvaiours in theme: {1} loading asset: {2} ", missingMonobehaviors.Count, name, resManPath), obj);
						}
					}

				}

				return true;
			}
			obj = null;
			return false;
		}

	}
}
