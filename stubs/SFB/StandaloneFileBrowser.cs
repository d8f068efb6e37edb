// Stand-in for the standalone file-dialog plugin: prints the dialog's title and reads the chosen
// path from the player's next input line; an empty line (or the end of input) is a cancel.
using UnityEngine;

namespace SFB
{
	public static class StandaloneFileBrowser
	{
		static string Ask(string title)
		{
			Player.Out.WriteLine(title + ":");
			return (Player.In.ReadLine() ?? "").Trim();
		}

		public static string SaveFilePanel(string title, string directory, string defaultName, string extension) => Ask(title);

		public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
		{
			string path = Ask(title);
			return path == "" ? new string[0] : new[] { path };
		}
	}
}
