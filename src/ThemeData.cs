using System.Collections.Generic;
using System.IO;

namespace ResourceMan
{
	/// <summary>
	/// Underlying structure of the index files that belongs to <see cref="ThemeView" />
	/// This data structure is saved out by the editor tool when pressin Assets > ResMan > Refresh
	/// </summary>
	public class ThemeData
	{
		/// <summary>
		/// Entries keep file order. ThemeView uses each one as a dictionary key, so a duplicate
		/// entry makes its constructor throw.
		/// </summary>
		public List<string> files = new List<string>();

		public ThemeData()
		{

		}

		/// <summary>
		/// Loads this instance by reading the file data.
		/// * reads the first file and determies how many files there are
		/// * reads each line until there is no data left.
		/// index files are indexed at after the files have been reconfigured / scanned
		/// by a request at menu Assets > ResMan > Refresh Asset Indexes 
		/// </summary>
		/// <param name="str">Input.</param>
		public void LoadFromString(string str)
		{
			StringReader sr = new StringReader(str);
			string line = sr.ReadLine();

			// non-zero entries exist
			int numEntries = int.Parse(line);

			// A missing or non-numeric first line throws, and a negative count throws on Capacity.
			// The count only presizes the list; the lines actually read decide the entries.
			files.Capacity = numEntries;

			while ((line = sr.ReadLine()) != null)
			{
				files.Add(line);
			}
		}
	}
}
