using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ResourceMan.Tests
{
	/// <summary>
	/// Starts each test as a game build with no published ResMan, and captures what is logged to
	/// standard error.
	/// </summary>
	public abstract class StaticsReset : IDisposable
	{
		protected readonly StringWriter log = new StringWriter();
		private readonly TextWriter standardError = Console.Error;

		protected StaticsReset()
		{
			Application.isPlaying = true;
			Application.isEditor = false;
			ResMan.Instance = null;
			Console.SetError(log);
		}

		public void Dispose()
		{
			Console.SetError(standardError);
		}
	}
}
