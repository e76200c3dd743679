using System;
using System.IO;
using ResourceMan;
using UnityEngine;

namespace ResourceManExample
{
	/// <summary>
	/// Does a game's part: publishes ResMan, loads its themes and loads assets by resMan path.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			ResMan resMan = new ResMan(true);
			ResMan.Instance = resMan;
			resMan.LoadThemeIndex("base");
			resMan.LoadThemeIndex("winter");
			resMan.LoadThemeIndex("hud", AssetBundle.LoadFromFile(Path.Combine(AppContext.BaseDirectory, "Bundles", "hud")));

			foreach (string theme in resMan.GetListOfLoadedThemes())
			{
				string[] files;
				resMan.TryGetLoadedThemeFiles(theme, out files);
				Console.WriteLine("theme " + theme + ": " + string.Join(", ", files));
			}

			// winter overrides base; base fills what winter does not list
			Context context = new Context("base.winter");
			Console.WriteLine(context + " text/greeting.txt: " + resMan.LoadObjectWithContext<TextAsset>(context, "text/greeting.txt").text.Trim());
			Console.WriteLine(context + " text/credits.txt: " + resMan.LoadObjectWithContext<TextAsset>(context, "text/credits.txt").text.Trim());

			GameObject star = resMan.LoadObjectWithTheme<GameObject>("hud", "icons/star.prefab");
			Console.WriteLine("hud icons/star.prefab: " + star.name + " with " + star.transform.childCount + " child");
			Console.WriteLine("PrettyAssetName(\"icons/star.prefab\"): " + ResMan.PrettyAssetName("icons/star.prefab"));
		}
	}
}
