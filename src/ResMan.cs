using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ResourceMan
{
	/// <summary>
	/// Keeps the loaded themes by name and resolves resMan paths through contexts. Within a context
	/// the last theme is checked first, so later themes override earlier ones.
	/// </summary>
	public class ResMan
	{
		// allow for static access to the current instance - set by ResMan constructors
		// to allow for ResMan to be destroyed / recreated via UnityEditor utilities
		private static ResMan _Instance;

		/// <summary>
		/// Resources themes load "&lt;themeName&gt;/index"; bundle themes look up "index" by name
		/// inside the bundle.
		/// </summary>
		public const string kThemeDataFileName = "index";

		/// <summary>
		/// Records whether the instance was created in play mode, so the editor getter can replace
		/// it once play stops.
		/// </summary>
		private bool initialisedByGame = false;

		/// <summary>
		/// Each theme name can be registered only once; LoadThemeFromData throws on a repeat.
		/// </summary>
		private Dictionary<string, ThemeView> loadedThemes = new Dictionary<string, ThemeView>();

		// context stack allow for overriding the current context before
		// attemting to load objects
		private Stack<Context> contextStack = new Stack<Context>();

		/// <summary>
		/// The constructor leaves the static instance unset; publish it through the Instance
		/// setter.
		/// </summary>
		public ResMan(bool pDebug)
		{
			Debug.Log("[ResMan] Initialised");
			initialisedByGame = Application.isPlaying;

			debug = pDebug;
		}

		/// <summary>
		/// Turns on the corruption and missing-component checks in ThemeView.TryLoadFile.
		/// </summary>
		public bool debug
		{
			get;
			private set;
		}

		public static bool hasInstance
		{
			get
			{
				return _Instance != null;
			}
		}

		/// <summary>
		/// Returns the <see cref="ResMan"/> instance.
		/// The Instance will be cleared and recreated if it references a paciific
		/// instance created during the game (as a result of leaving play mode)
		/// </summary>
		/// <value>The instance.</value>
		public static ResMan Instance
		{
			get
			{
				// Outside the editor the stored instance is returned as is and may be null. In
				// play mode in the editor a null instance is only logged, then returned.
				if (Application.isEditor)
				{
					if (!Application.isPlaying)
					{
						// no instance - try to create it via editor gubbins
						if (_Instance == null)
						{
							_EditorCreate();
						}
						else
						{
							// if this instance was created in the editor, and we're not playing
							// then recreate it
							if (_Instance.initialisedByGame && !Application.isPlaying)
							{
								// Cleared first because _EditorCreate throws while an instance
								// exists.
								_Instance = null;
								_EditorCreate();
							}
						}
					}
					else
					{
						if (_Instance == null)
						{
							Debug.LogError("[ResMan] Attempting to access ResMan in game before it has been initialised by your game code.");
						}
					}
				}
				return _Instance;
			}
			set
			{
				_Instance = value;
			}
		}

		public static void _EditorCreate()
		{
			if (hasInstance)
				throw new Exception("[ResMan] Expected previous ResMan instance to be destroyed first");
			// The invoked utility method is expected to assign Instance; nothing here sets it.
			_EditorInvokeUtillityMethod("_CreateFromResMan");
		}

		// UnityEditor infects the current thread. having ResMan bulid have editor awareness
		// would render it useless for game builds
		// To combat the awareness, we manually search the loaded assemblies to run non static
		// singleton constructor / methods 
		private static void _EditorInvokeUtillityMethod(string pMethodName)
		{
			if (Application.isPlaying)
				throw new Exception("[ResMan] Cannot run editor only functions while playing the game. They are not available on device");

			// First throws if no assembly named "ResManEditor..." is loaded. A missing utility
			// type returns silently. A missing method causes a null dereference.
			Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(pA => pA.FullName.StartsWith("ResManEditor"));
			Type type = assembly.GetTypes().FirstOrDefault(pT => pT.FullName.Contains("ResManEditorUtility"));
			if (type != null)
			{
				// The target must be a static, non-public, parameterless method.
				type.GetMethod(pMethodName, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			}
		}

		/// <summary>
		/// Pushs the <see cref="Context"/> context.
		/// ThemeContexts are used to override should a different ThemeOrder
		/// should be used at a specific point in time
		/// </summary>
		/// <param name="context">Theme context.</param>
		public void PushThemeContext(Context context)
		{
			contextStack.Push(context);
		}

		/// <summary>
		/// Pop this instance.
		/// </summary>
		public void PopThemeContext()
		{
			// Stack.Pop throws when empty, so every pop needs a matching push.
			contextStack.Pop();
		}

		/// <summary>
		/// Loads the index file for the theme name provided.
		/// Index file contents are passed to <see cref="LoadThemeFromData"/> after checking
		/// that the theme has not already been loaded 
		/// </summary>
		/// <param name="themeName">Theme name.</param>
		/// <param name="assetBundle">Asset bundle.</param>
		public void LoadThemeIndex(string themeName, AssetBundle assetBundle = null)
		{
			// load asset
			TextAsset themeDataFile;
			if (assetBundle == null)
			{
				string path = themeName + "/" + kThemeDataFileName;
				themeDataFile = Resources.Load<TextAsset>(path);
				if (themeDataFile == null)
				{
					Debug.LogError("[ResMan] Theme not found:" + themeName + " at:" + path);
					return;
				}
			}
			else
			{
				themeDataFile = (TextAsset)assetBundle.LoadAsset(kThemeDataFileName, typeof(TextAsset));
				if (themeDataFile == null)
				{
					Debug.LogError("[ResMan] Theme data " + themeName + " not found in assetbundle: " + assetBundle.name);
					return;
				}
			}
			ThemeData data = new ThemeData();
			// A bad count line throws here, before anything is registered. The duplicate-name
			// check happens only afterwards, in LoadThemeFromData.
			data.LoadFromString(themeDataFile.text);
			LoadThemeFromData(themeName, data, assetBundle);
		}


		/// <summary>
		/// Creates a <see cref="ThemeView"/> for the theme data provided and registers it
		/// under the theme name. Throws if the theme has already been loaded.
		/// </summary>
		/// <param name="themeName">Theme name.</param>
		/// <param name="data">Theme data.</param>
		/// <param name="assetBundle">Asset bundle, or null for a resources theme.</param>
		public void LoadThemeFromData(string themeName, ThemeData data, AssetBundle assetBundle = null)
		{
			// Validate
			if (loadedThemes.ContainsKey(themeName))
				throw new Exception("[ResMan] ThemeData already loaded for theme: " + themeName);

			// theme view
			ThemeView view = new ThemeView(themeName, data, assetBundle);

			// pop the view in the dictionary
			loadedThemes.Add(themeName, view);
		}

		public string[] GetListOfLoadedThemes()
		{
			string[] list = new string[loadedThemes.Count];
			// Order follows dictionary enumeration, not necessarily load order.
			Dictionary<string, ThemeView>.KeyCollection.Enumerator keys = loadedThemes.Keys.GetEnumerator();
			int i = 0;
			while (keys.MoveNext())
			{
				list[i++] = keys.Current;
			}
			return list;
		}

		public bool TryGetLoadedThemeFiles(string pThemeName, out string[] pFileList)
		{
			ThemeView view;
			if (!loadedThemes.TryGetValue(pThemeName, out view))
			{
				pFileList = null;
				return false;
			}
			// File order follows the theme's dictionary enumeration.
			pFileList = view.files.Values.Select(fileEntry => fileEntry.resManPath).ToArray();
			return true;
		}

		/// <summary>
		/// Determines if the contex contains the file (using context themes in sequence)
		/// </summary>
		/// <returns><c>true</c> if this instance has file the specified themeContext resManPath; otherwise, <c>false</c>.</returns>
		/// <param name="themeContext">Theme context.</param>
		/// <param name="resManPath">Res man path.</param>
		public bool HasFile(Context themeContext, string resManPath)
		{
			// Walks from the last theme to the first. A theme that is not loaded is logged and
			// skipped, and the search goes on.
			int i = themeContext.count;
			while (--i >= 0)
			{
				string themeName = themeContext[i];
				ThemeView themeView;
				if (loadedThemes.TryGetValue(themeName, out themeView))
				{
					if (themeView.HasFile(resManPath))
					{
						return true;
					}
				}
				else
				{
					Debug.LogError("[ResMan] Theme: " + themeName + " has not been loaded when checking for file at path: " + resManPath);
				}
			}
			return false;
		}

		/// <summary>
		/// Determines if the specific theme contains the file.
		/// </summary>
		/// <returns><c>true</c> if has file the specified themeName resManPath; otherwise, <c>false</c>.</returns>
		/// <param name="themeName">Theme name.</param>
		/// <param name="resManPath">Res man path.</param>
		public bool HasFile(string themeName, string resManPath)
		{
			ThemeView themeView;
			if (!loadedThemes.TryGetValue(themeName, out themeView))
			{
				Debug.LogError("[ResMan] Theme: " + themeName + " has not been loaded when checking for file at path: " + resManPath);
				return false;
			}
			return themeView.HasFile(resManPath);
		}


		/// <summary>
		/// Attempts to load the resource with the specified theme and resManPath provided.
		/// A check is made to see that the theme exisits, and that the object could be loaded
		/// correctly (i.e no cast exeptions).
		/// </summary>
		/// <returns><c>true</c>, if logicalresource was loaded, <c>false</c> otherwise.</returns>
		/// <param name="themeName">Theme name.</param>
		/// <param name="resManPath">Res man path.</param>
		/// <param name="assetType">Asset type.</param>
		/// <param name="obj">Object.</param>
		public bool TryLoadObjectWithTheme(string themeName, string resManPath, Type assetType, out UnityEngine.Object obj)
		{
			if (!string.IsNullOrEmpty(resManPath))
			{
				ThemeView themeView;
				if (loadedThemes.TryGetValue(themeName, out themeView))
				{
					// TryLoadFile throws when a listed file loads as null or the path starts with
					// '/', so false here only means the path is unlisted.
					if (themeView.TryLoadFile(resManPath, assetType, out obj))
					{
						return true;
					}
				}
				else
				{
					Debug.LogError("[ResMan] Theme: " + themeName + " has not been loaded when checking for file at path: " + resManPath);
				}
			}
			obj = null;
			return false;
		}

		/// <summary>
		/// Attempts to load the resource with the specified themem and resManPath provided
		/// using the specified asset type.
		/// A check is made to see that the theme exisits, and that the object could be loaded
		/// correctly (i.e no cast exeptions)
		/// </summary>
		/// <returns><c>true</c>, if logical resource was loaded, <c>false</c> otherwise.</returns>
		/// <param name="themeName">Theme name.</param>
		/// <param name="resManPath">Res man path.</param>
		/// <param name="obj">Object.</param>
		/// <typeparam name="T">The desired asset type param.</typeparam>
		public bool TryLoadObjectWithTheme<T>(string themeName, string resManPath, out T obj) where T : UnityEngine.Object
		{
			UnityEngine.Object baseObj;
			bool success = TryLoadObjectWithTheme(themeName, resManPath, typeof(T), out baseObj);
			// The cast throws InvalidCastException if the loaded asset is not a T, instead of
			// returning false. A null result passes through.
			obj = (T)baseObj;
			return success;
		}

		/// <summary>
		/// Attempts to load the resource using the provided context. The context is a
		/// collection of themes in teh order they should be checked.
		/// </summary>
		/// <returns><c>true</c>, if logical resource was loaded, <c>false</c> otherwise.</returns>
		/// <param name="themeContext">Theme context.</param>
		/// <param name="resManPath">Res man path.</param>
		/// <param name="asset">Object.</param>
		/// <typeparam name="T">The desired asset type param.</typeparam>
		public bool TryLoadObjectWithContext<T>(Context themeContext, string resManPath, out T asset) where T : UnityEngine.Object
		{
			// For context "base.winter", "winter" is tried first, then "base"; the first hit wins.
			// A type mismatch in a theme throws rather than falling back.
			int len = themeContext.count;
			while (--len >= 0)
			{
				string themeName = themeContext[len];

				if (TryLoadObjectWithTheme<T>(themeName, resManPath, out asset))
					return true;
			}
			asset = default(T);
			return false;
		}

		// Context Unaware Load Method

		/// <summary>
		/// Use this function when you don't know or care about about theme contexts
		/// you're just a spoiled loader. NB: THIS FUCTION WILL NOT OVERRIDE COMPONENTS.
		/// Unity will make your do blind casting to the type of the file the object was
		/// saved out as. Note that your game will CRASH when loading a master theme gameobject
		/// that has a ovewldden variant, (without major code refactoring).
		/// E.g if DEFAULT (MODELLED) has an image type Image, and CARDBACK (FLAT) Overrides
		/// the prefab with a sprite - your game will will crash because  the lookup 
		/// will succeed, but the cast to the requested type will fail.
		///
		/// USE <see cref="LoadObjectWithContext"> INSTEAD FOR CARDBACK ALTERNATIVES
		/// </summary>
		/// <param name="resManPath">an absolute resMan path to load from</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public T LoadObject<T>(string resManPath) where T : UnityEngine.Object
		{

			// in context less loading (stock ResMan situation)
			// report error, and explode on attempt to playmode if no theme has been pushed
			if (contextStack == null || contextStack.Count == 0)
				throw new Exception("[ResMan] No ResMan context specified to decide what to load. Call PushThemeContext first");

			// Only the top context is used; contexts below it are not merged in.
			Context context = contextStack.Peek();

			T asset;
			int len = context.count;
			while (--len >= 0)
			{
				string themeName = context[len];

				if (TryLoadObjectWithTheme<T>(themeName, resManPath, out asset))
					return asset;
			}
			return default(T);
		}

		/// <summary>
		/// Loads linked asset with context.
		/// </summary>
		/// <returns>The linked asset with context.</returns>
		/// <param name="context">Context.</param>
		/// <param name="resManPath">Res man path.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public T LoadObjectWithContext<T>(Context context, string resManPath) where T : UnityEngine.Object
		{
			// Pushing makes this context the one LoadObject peeks. The pop runs however LoadObject
			// ends.
			PushThemeContext(context);
			try
			{
				return LoadObject<T>(resManPath);
			}
			finally
			{
				PopThemeContext();
			}
		}

		public T LoadObjectWithTheme<T>(string themeName, string resManPath) where T : UnityEngine.Object
		{
			// Throws InvalidCastException if the asset is not a T.
			return (T)LoadObjectWithTheme(themeName, resManPath, typeof(T));
		}

		/// <summary>
		/// Unlike the Try variant, an unloaded theme throws here. An empty or unlisted path returns
		/// null.
		/// </summary>
		public UnityEngine.Object LoadObjectWithTheme(string themeName, string resManPath, Type assetType)
		{
			if (!string.IsNullOrEmpty(resManPath))
			{
				ThemeView themeView;
				if (loadedThemes.TryGetValue(themeName, out themeView))
				{
					UnityEngine.Object asset;
					if (themeView.TryLoadFile(resManPath, assetType, out asset))
					{
						return asset;
					}
				}
				else
				{
					throw new Exception("[ResMan] Theme: \"" + themeName + "\" has not been loaded before attempting to load files.");
				}
			}
			return null;
		}

		/// <summary>
		/// Strip full path to just ObjectName
		/// Object.name doesn't give you what you expect, nor do the native methods provide
		/// this information
		/// </summary>
		/// <returns>The asset name.</returns>
		/// <param name="assetPath">Asset path.</param>
		public static string PrettyAssetName(string assetPath)
		{
			// "ui/icons/star.prefab" gives "star". "a.b/file" gives "file", since a dot before the
			// last slash is ignored. "folder/" gives "".
			if (string.IsNullOrEmpty(assetPath))
				return assetPath;
			// kick out folder, leave after final / (or at index 0 if there otherwise isn't one)
			int startIdx = assetPath.LastIndexOf('/');
			if (startIdx == -1)
				startIdx = 0;
			else
				startIdx++;
			// dump extentions
			int endIdx = assetPath.LastIndexOf(".");
			if (endIdx == -1 || endIdx < startIdx)
				endIdx = assetPath.Length;
			return assetPath.Substring(startIdx, endIdx - startIdx);
		}
	}
}
