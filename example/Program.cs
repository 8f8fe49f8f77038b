/*
 * Runs the title scene from the console. The data folder is the first argument, or a
 * "HiddenObjectGame" folder under the local application data folder. After the host is reset with
 * that folder, the scene loads and two seconds run before the first print. Each later input line
 * is echoed and handed to Run, then one more second runs unless a quit was requested, and
 * everything is printed again. PlayerPrefs are saved once, when the loop ends.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the Unity player's part for the title scene, reads the player's typed commands
/// and prints what the GUI drew and what the game logged or asked for after each.
/// </summary>
public static class Program
{
	/// <summary>
	/// Index of the next log entry to print; it persists between calls, so Print shows each entry
	/// only once.
	/// </summary>
	private static int s_logShown;
	private static int s_requestsShown;

	public static void Main(string[] args)
	{
		string data = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HiddenObjectGame");
		EngineHost.Reset(data);
		EngineHost.EchoLog = false;
		TitleScene.Load();
		EngineHost.RunSeconds(2f);
		Print();

		string line;
		// The loop stops when the host asks to quit or standard input ends (ReadLine gives null).
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}

			Console.WriteLine("> " + line);
			// Breaking here skips Run and the extra second, but PlayerPrefs are still saved after
			// the loop.
			if (line == "quit")
			{
				break;
			}

			Run(line);
			if (!EngineHost.QuitRequested)
			{
				EngineHost.RunSeconds(1f);
			}

			Print();
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Splits at the first space. For example, "slide Music 0.5" gives command "slide", argument
	/// "Music 0.5" and parts ["Music", "0.5"].
	/// </summary>
	private static void Run(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string argument = space < 0 ? string.Empty : line.Substring(space + 1);
		string[] parts = argument.Split(' ');
		switch (command)
		{
			case "click":
				Report(EngineHost.ClickControl(argument), "no control named " + argument);
				break;
			case "type":
				// Turns the two characters backslash and b into a backspace character, so a typed
				// "\b" can erase text.
				Report(EngineHost.TypeInto(argument.Replace("\\b", "\b")), "no text field");
				break;
			case "slide":
				// With other than two parts, the && skips SlideTo and the failure message is
				// printed.
				Report(parts.Length == 2 && EngineHost.SlideTo(parts[0], float.Parse(parts[1])), "no slider named " + parts[0]);
				break;
			case "key":
				// Parsing ignores case, so "return" matches KeyCode.Return; an unknown name makes
				// Enum.Parse throw.
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
				break;
			case "clickat":
				EngineHost.ClickWorld(new Vector3(float.Parse(parts[0]), float.Parse(parts[1]), 0f));
				break;
			case "wait":
				EngineHost.RunSeconds(float.Parse(argument));
				break;
			default:
				Console.WriteLine("commands: click <control>, type <text>, slide <slider> <value>, key <key>, clickat <x> <y>, wait <seconds>, quit");
				break;
		}
	}

	private static void Report(bool done, string failure)
	{
		if (!done)
		{
			Console.WriteLine("(" + failure + ")");
		}
	}

	/// <summary>
	/// Prints only the log entries and requests added since the last call, then the current
	/// controls.
	/// </summary>
	private static void Print()
	{
		for (; s_logShown < EngineHost.Log.Count; s_logShown++)
		{
			Console.WriteLine("log: " + EngineHost.Log[s_logShown]);
		}

		for (; s_requestsShown < EngineHost.Requests.Count; s_requestsShown++)
		{
			Console.WriteLine("asks: " + EngineHost.Requests[s_requestsShown]);
		}

		Console.WriteLine(EngineHost.DescribeControls());
	}
}
