/*
 * Checks which ResMan the editor gets from ResMan.Instance. The constructor runs after
 * StaticsReset's, loads the editor assembly by name and switches to editor-not-playing, and then
 * each test reads Instance under those flags.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace ResourceMan.Tests
{
	/// <summary>
	/// The Unity editor outside play mode, with the editor assembly loaded as the editor loads it.
	/// </summary>
	public class EditorTests : StaticsReset
	{
		public EditorTests()
		{
			Assembly.Load("ResManEditor");
			Application.isEditor = true;
			Application.isPlaying = false;
		}

		[Fact]
		public void InstanceInTheEditorIsCreatedWithDebugOn()
		{
			Assert.True(ResMan.Instance.debug);
		}

		[Fact]
		public void InstanceMadeWhilePlayingIsReplacedOnceAndTheEditorsIsKept()
		{
			// After leaving play mode, the first read must give a new instance, and later reads
			// must give that same one.
			Application.isPlaying = true;
			ResMan played = new ResMan(false);
			ResMan.Instance = played;
			Application.isPlaying = false;
			ResMan edited = ResMan.Instance;
			Assert.NotSame(played, edited);
			Assert.Same(edited, ResMan.Instance);
		}

		[Fact]
		public void InstanceInPlayModeBeforeTheGameMadeOneIsLoggedAndNull()
		{
			Application.isPlaying = true;
			Assert.Null(ResMan.Instance);
			Assert.Contains("[ResMan] Attempting to access ResMan in game before it has been initialised", log.ToString());
		}
	}
}
