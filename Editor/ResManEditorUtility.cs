namespace ResourceMan
{
	/// <summary>
	/// Editor-only utilities. ResMan reaches them by reflection, so that game builds carry no
	/// editor awareness.
	/// </summary>
	static class ResManEditorUtility
	{
		/// <summary>
		/// Creates the editor's ResMan, with debug on so that the corruption and missing-script
		/// checks run, and publishes it as <see cref="ResMan.Instance"/>.
		/// </summary>
		private static void _CreateFromResMan()
		{
			ResMan.Instance = new ResMan(true);
		}
	}
}
