using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game from host/'s start with a script of commands, as a player would type them.
public class Play : IDisposable {
	public readonly string PrefsFile = Path.GetTempFileName();
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Play(string prefs = "i\tTutorialShown\t1", int seed = 1) {
		File.WriteAllText(PrefsFile, prefs);
		Console.SetOut(output);
		GameHost.Start(PrefsFile, seed);
	}

	// Runs the commands; returns what they printed (Debug.Log lines and `look`).
	public string Do(params string[] commands) {
		output.GetStringBuilder().Clear();
		foreach (string command in commands) GameHost.Execute(command, output);
		return output.ToString();
	}

	public void Dispose() {
		Console.SetOut(console);
		File.Delete(PrefsFile);
	}
}
