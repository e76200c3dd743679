// Stand-in for Unity's engine (not the engine): Debug writes to the console, and Application reads as
// a game build unless a caller sets it.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Messages go to standard output, errors and warnings to standard error.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message, Object context)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message, Object context)
		{
			Console.Error.WriteLine(message);
		}
	}

	/// <summary>
	/// Playing, not the editor, as in a game build; an editor or a test sets them otherwise.
	/// </summary>
	public static class Application
	{
		public static bool isPlaying
		{
			get;
			set;
		} = true;

		public static bool isEditor
		{
			get;
			set;
		}
	}
}
