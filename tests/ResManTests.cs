/*
 * Drives one ResMan with debug off, published as Instance, against the Resources folder and the
 * hud bundle folder beside the test program. LoadThemes registers base and winter from Resources
 * and hud from a bundle. The tests then check theme listing, per-theme and per-context lookups,
 * the loads that throw or log, and context push and pop. Messages are read from the standard error
 * text that StaticsReset captures.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace ResourceMan.Tests
{
	public class ResManTests : StaticsReset
	{
		/// <summary>
		/// Debug is off, so these loads report nothing; the last test relies on that to expect an
		/// empty log.
		/// </summary>
		private readonly ResMan resMan = new ResMan(false);

		public ResManTests()
		{
			ResMan.Instance = resMan;
		}

		private static AssetBundle Bundle(string path)
		{
			return AssetBundle.LoadFromFile(Path.Combine(AppContext.BaseDirectory, "Bundles", path));
		}

		private void LoadThemes()
		{
			resMan.LoadThemeIndex("base");
			resMan.LoadThemeIndex("winter");
			resMan.LoadThemeIndex("hud", Bundle("hud"));
		}

		[Fact]
		public void LoadThemeIndexRegistersResourcesAndBundleThemes()
		{
			LoadThemes();
			// The test does not rely on the order of the list, so it sorts it before comparing.
			Assert.Equal(new[] { "base", "hud", "winter" }, resMan.GetListOfLoadedThemes().OrderBy(pName => pName));
			string[] files;
			Assert.True(resMan.TryGetLoadedThemeFiles("hud", out files));
			Assert.Equal(new[] { "icons/star.prefab" }, files);
			Assert.True(resMan.TryGetLoadedThemeFiles("winter", out files));
			// Winter lists only hello.txt, so base-only.txt is reachable through base alone.
			Assert.Equal(new[] { "text/hello.txt" }, files);
			Assert.False(resMan.TryGetLoadedThemeFiles("summer", out files));
		}

		[Fact]
		public void LoadThemeIndexWithoutAnIndexLogsAndRegistersNothing()
		{
			resMan.LoadThemeIndex("summer");
			// The folder opens as a bundle but holds no data for icons, so nothing is registered.
			resMan.LoadThemeIndex("icons", Bundle("hud/icons"));
			Assert.Contains("[ResMan] Theme not found:summer at:summer/index", log.ToString());
			Assert.Contains("[ResMan] Theme data icons not found in assetbundle: icons", log.ToString());
			Assert.Empty(resMan.GetListOfLoadedThemes());
		}

		[Fact]
		public void LoadThemeFromDataRefusesTheSameThemeTwice()
		{
			resMan.LoadThemeFromData("base", new ThemeData());
			// Registering a name that is already loaded throws rather than replacing the earlier
			// data.
			Assert.Throws<Exception>(() => resMan.LoadThemeFromData("base", new ThemeData()));
		}

		[Fact]
		public void HasFileSearchesEveryThemeOfAContextButOneThemeAlone()
		{
			LoadThemes();
			// A context answers if any of its themes lists the file. An unloaded theme in it is
			// logged and skipped, and a single theme answers only for its own index.
			Assert.True(resMan.HasFile(new Context("base.winter"), "text/base-only.txt"));
			Assert.False(resMan.HasFile("winter", "text/base-only.txt"));
			Assert.True(resMan.HasFile(new Context("base.summer"), "text/hello.txt"));
			Assert.Contains("[ResMan] Theme: summer has not been loaded", log.ToString());
			Assert.False(resMan.HasFile("summer", "text/hello.txt"));
		}

		[Fact]
		public void LoadObjectWithThemeLoadsListedFilesFromResourcesAndBundles()
		{
			LoadThemes();
			TextAsset text;
			Assert.True(resMan.TryLoadObjectWithTheme("base", "text/hello.txt", out text));
			Assert.Equal("base hello", text.text);
			UnityEngine.Object star;
			Assert.True(resMan.TryLoadObjectWithTheme("hud", "icons/star.prefab", typeof(GameObject), out star));
			Assert.Equal("star", star.name);
			Assert.Equal("winter hello", resMan.LoadObjectWithTheme<TextAsset>("winter", "text/hello.txt").text);
			Assert.IsType<GameObject>(resMan.LoadObjectWithTheme("hud", "icons/star.prefab", typeof(GameObject)));
		}

		[Fact]
		public void LoadObjectWithThemeRefusesUnlistedUnloadedAndBadPaths()
		{
			LoadThemes();
			TextAsset text;
			Assert.False(resMan.TryLoadObjectWithTheme("winter", "text/base-only.txt", out text));
			Assert.Null(resMan.LoadObjectWithTheme<TextAsset>("winter", "text/base-only.txt"));
			Assert.False(resMan.TryLoadObjectWithTheme("summer", "text/hello.txt", out text));
			Assert.Contains("[ResMan] Theme: summer has not been loaded", log.ToString());
			// Here the plain forms throw where the Try forms return false. A listed file loaded as
			// the wrong type also throws, and so does a path with a leading slash.
			Assert.Throws<Exception>(() => resMan.LoadObjectWithTheme<TextAsset>("summer", "text/hello.txt"));
			Assert.Throws<Exception>(() => resMan.LoadObjectWithTheme<GameObject>("base", "text/hello.txt"));
			Assert.Throws<Exception>(() => resMan.TryLoadObjectWithTheme("hud", "/icons/star.prefab", out text));
		}

		[Fact]
		public void ContextLoadsTakeTheLastThemeAndFillGapsFromEarlierOnes()
		{
			LoadThemes();
			Context context = new Context("base.winter");
			TextAsset text;
			// The last theme wins, so winter's hello shadows base's, while base supplies
			// base-only.txt.
			Assert.True(resMan.TryLoadObjectWithContext(context, "text/hello.txt", out text));
			Assert.Equal("winter hello", text.text);
			Assert.False(resMan.TryLoadObjectWithContext(context, "text/none.txt", out text));
			Assert.Equal("base only", resMan.LoadObjectWithContext<TextAsset>(context, "text/base-only.txt").text);
			// With no pushed context, LoadObject throws. Pushing winter.base makes base last, so
			// base's hello wins, and popping restores the throw.
			Assert.Throws<Exception>(() => resMan.LoadObject<TextAsset>("text/hello.txt"));
			resMan.PushThemeContext(new Context("winter.base"));
			Assert.Equal("base hello", resMan.LoadObject<TextAsset>("text/hello.txt").text);
			resMan.PopThemeContext();
			Assert.Throws<Exception>(() => resMan.LoadObject<TextAsset>("text/hello.txt"));
		}

		[Fact]
		public void LoadObjectWithContextPopsItsContextWhenTheLoadThrows()
		{
			LoadThemes();
			resMan.PushThemeContext(new Context("base"));
			// The context is popped even though the load throws, so base is current again
			// afterwards.
			Assert.Throws<Exception>(() => resMan.LoadObjectWithContext<GameObject>(new Context("winter"), "text/hello.txt"));
			Assert.Equal("base hello", resMan.LoadObject<TextAsset>("text/hello.txt").text);
		}

		[Fact]
		public void DebugLoadsReportCorruptAssetsAndMissingScripts()
		{
			resMan.LoadThemeIndex("base");
			resMan.LoadObjectWithTheme<GameObject>("base", "items/sword.prefab");
			Assert.Empty(log.ToString());

			ResMan.Instance = new ResMan(true);
			ResMan.Instance.LoadThemeIndex("base");
			UnityEngine.Object rock = ResMan.Instance.LoadObjectWithTheme("base", "items/rock.dat", typeof(UnityEngine.Object));
			Assert.Equal("rock", rock.name);
			// The .dat file loads as a plain Object, which is reported as corrupt but still
			// returned.
			Assert.Contains("[Resman] Corrupt asset found in theme: base when loading: items/rock.dat", log.ToString());
			// the root has two missing scripts and Blade one: two objects are named
			ResMan.Instance.LoadObjectWithTheme<GameObject>("base", "items/sword.prefab");
			Assert.Contains("[Resman] Asset has 2 missing MonoBehvaiours in theme: base loading asset: items/sword.prefab", log.ToString());
		}
	}
}
