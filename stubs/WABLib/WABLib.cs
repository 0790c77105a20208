// Stand-in for the Windows Address Book COM library WABLib (interop assembly Interop.WABLib; only the members
// ImporterOutlookExpress's OutlookExpressImporter calls). The address book is a local tab-separated text file: Open("") opens the
// one named by the environment variable WAB_FILE, Open(path) that file. Its first line names the fields
// (e.g. "Name<TAB>Surname<TAB>HomeEmail"), each further line is one entry. Open and Select return 0 on failure.
using System;
using System.IO;

namespace WABLib
{
	public class wjwabClass
	{
		string[] fields;
		string[][] entries = new string[0][];
		string[] selected;

		public int Open(string path)
		{
			try
			{
				string[] lines = File.ReadAllLines(path == "" ? Environment.GetEnvironmentVariable("WAB_FILE") : path);
				fields = lines[0].Split('\t');
				entries = new string[lines.Length - 1][];
				for (int i = 1; i < lines.Length; i++)
					entries[i - 1] = lines[i].Split('\t');
				return 1;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		public int GetCount() { return entries.Length; }

		public int Select(short index)
		{
			if (index < 0 || index >= entries.Length) return 0;
			selected = entries[index];
			return 1;
		}

		/// <summary>The selected entry's value of the named field; null when the book has no such field.</summary>
		public string GetValue(string field)
		{
			int i = Array.IndexOf(fields, field);
			return selected == null || i < 0 ? null : i < selected.Length ? selected[i] : "";
		}

		public void Close()
		{
			entries = new string[0][];
			selected = null;
		}
	}
}
