// The start: builds the scene and runs the game on the player's commands from standard input.
using System;
using System.IO;

public static class Program {
	public static void Main(string[] args) {
		Scene.Build(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"), args.Length > 1 ? int.Parse(args[0]) : 800, args.Length > 1 ? int.Parse(args[1]) : 480);
		Console.WriteLine(Scene.Show());
		string line;
		while (!UnityEngine.Application.quit && (line = Console.ReadLine()) != null)
			Console.WriteLine(Scene.Do(line) ? Scene.Show() : "not understood: " + line + " (tap X Y, key Escape, key Menu, wait N)");
	}
}
