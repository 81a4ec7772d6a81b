using System;
using System.IO;

/// <summary>
/// The start: `dotnet run --project example [DATA_FOLDER]` loads the splash scene, then reads one
/// command a line from standard input until quit or the end of input.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		string Folder = args.Length > 0 ? args [0] : Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "minigolf-example");
		Host.Start (Folder);
		string Line;
		while ((Line = Console.ReadLine ()) != null) {
			if (!Host.Do (Line)) {
				break;
			}
		}
	}
}
