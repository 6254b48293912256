// The start: does the engine's part for the scripts in src/. With no argument it plays the game
// scene, with "rifle" or "submachine" a preview scene; each line on standard input is a tap.
using System;

public static class Program {
	public static int Main(string[] args) {
		Func<string, string> run;
		if(args.Length == 0){
			GameScene game = new GameScene();
			run = game.Run;
			Console.WriteLine(game.State());
		} else {
			PreviewScene preview;
			try {
				preview = new PreviewScene(args[0]);
			} catch(ArgumentException e) {
				Console.Error.WriteLine(e.Message);
				return 2;
			}
			run = preview.Run;
			Console.WriteLine(preview.State());
		}
		string line;
		while((line = Console.ReadLine()) != null){
			if(line.Trim() == ""){
				continue;
			}
			try {
				Console.WriteLine(run(line));
			} catch(Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is System.Reflection.TargetParameterCountException) {
				Console.WriteLine("? " + e.Message + " (" + line + ")");
			}
		}
		return 0;
	}
}
