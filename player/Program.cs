// The start: plays the engine player's part. Registers the scene table, loads Splash and runs frames;
// lines on standard input stand in for the touch screen (a handler name, `wait S`, `screen`, `quit`).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		Application.LoadLevel("Splash");
		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (true)
		{
			string line;
			if (lines.TryTake(out line))
			{
				if (!Command(line.Trim())) return;
			}
			else if (lines.IsCompleted) return;
			else { Engine.Frame(); Thread.Sleep((int)(Engine.FixedStep * 1000)); }
		}
	}

	static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0])
		{
			case "quit": return false;
			case "wait": Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "screen": Console.WriteLine(Scenes.Screen()); break;
			default: Console.WriteLine("> " + words[0] + ": " + Engine.Send(words[0]) + " receiver(s)"); Engine.Frame(); break;
		}
		return true;
	}
}
