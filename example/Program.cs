/*
 * Runs the game from a console. Main first picks the scene builder: the GUI tool, built from the
 * arguments after "gui", or the menu and race scenes. It then loads level 0, runs one frame and
 * prints the screen. After that it reads a command per line until the game quits or input ends.
 * Command turns each command into held keys, a click point or a number of frames. Print lists what
 * the last frame drew, the sprites in the scene and the sounds played since the previous print.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: loads the scenes, runs frames from typed commands and prints the screen as text.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0 && args[0] == "gui")
			Host.buildLevel = level => Scenes.Gui(args.Skip(1).ToArray());
		else
			Host.buildLevel = Scenes.Build;
		// One frame runs before the first print so that Start and OnGUI have run and GUI.drawn
		// holds something.
		Host.Load(0);
		Host.Frame();
		Print();
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			if (!Command(line))
				Console.WriteLine("unknown command: " + line + " (wait S, key LeftArrow|RightArrow|Escape, click X Y)");
			else if (!Host.quit)
				Print();
		}
		if (Host.quit)
			Console.WriteLine("quit");
	}

	/// <summary>
	/// Runs one typed command; false, and nothing run, when it is not known.
	/// </summary>
	public static bool Command(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Seconds become whole frames of Host.step, which timeScale does not change: "wait 5.1"
		// gives round(306) = 306 frames.
		if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
			Frames((int)Math.Round(seconds / Host.step));
		else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
		{
			// The key is held for one frame and released in the next, because Input.NextFrame only
			// reports a release in the frame after the key leaves held; GetKeyUp sees it in the
			// second frame.
			Input.held.Add(key);
			Frames(1);
			Input.held.Remove(key);
			Frames(1);
		}
		else if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
		{
			// The click is cleared at the end of the first frame, so the second frame only redraws
			// the screen with the result.
			GUI.click = new Vector3(x, y);
			Frames(2);
		}
		else
			return false;
		return true;
	}

	static void Frames(int count)
	{
		// Stops as soon as a frame sets quit, so the remaining frames of a wait are dropped.
		for (int i = 0; i < count && !Host.quit; i++)
			Host.Frame();
	}

	static void Print()
	{
		Console.WriteLine("--- screen");
		foreach (var element in GUI.drawn)
			Console.WriteLine(element.kind + " " + element.rect + " " + element.text);
		foreach (GameObject o in Host.objects)
		{
			SpriteRenderer renderer = o.GetComponent<SpriteRenderer>();
			if (renderer != null)
				Console.WriteLine("Sprite " + o.name + " " + o.transform.position + " " + renderer.sprite?.name + " " + renderer.color);
		}
		foreach (string sound in AudioSource.played)
			Console.WriteLine("Sound " + sound);
		// Clearing keeps each print to the sounds played since the previous one.
		AudioSource.played.Clear();
	}
}
