// The start: registers the scenes, loads the first one and plays typed commands, one a line, until
// the game quits or the input ends.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args) {
		Scenes.register();
		Commands.start(args.Length > 0 ? args[0] : "agreement", Console.Out);
		while (true) {
			string line = Console.ReadLine() ?? "quit";
			try {
				if (!Commands.run(line, Console.Out)) return 0;
			} catch (Exception e) {
				// As in the engine, an exception is logged and play goes on.
				Debug.LogError(e.ToString());
			}
		}
	}
}
