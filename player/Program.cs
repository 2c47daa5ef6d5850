// The start: loads the main menu and plays the typed commands, one a line, until the input ends or
// the game quits.
//   tap NAME                 a touch pressed and released on the named object (a name or an "A/B" path)
//   drag X0 Y0 X1 Y1         a touch pressed at one screen point, moved to the other and released
//   key escape               the back key
//   wait SECONDS             the game runs on
//   screen                   the level's name and the text of every active TextMesh
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Levels.Register();
		Engine.LoadLevel("MainMenu");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
			Execute(line);
	}

	public static void Execute(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		try
		{
			switch (words[0])
			{
				case "tap":
					Tap(line.Trim().Substring(3).Trim());
					break;
				case "drag":
					Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
					break;
				case "key":
					if (words.Length > 1 && words[1] == "escape")
					{
						Engine.PressKey(KeyCode.Escape);
						Engine.Frame();
					}
					else
						Console.WriteLine("unknown key: " + line);
					break;
				case "wait":
					Engine.RunSeconds(Number(words[1]));
					break;
				case "screen":
					PrintScreen();
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
		{
			Console.WriteLine("bad command: " + line);
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Console.WriteLine("tap: no active object " + name);
			return;
		}
		Vector3 world = go.collider != null ? go.collider.bounds.center : go.transform.position;
		Engine.TouchDown(0, Camera.main.WorldToScreenPoint(world));
		Engine.Frame();
		Engine.TouchUp(0);
		Engine.Frame();
	}

	public static void Drag(Vector2 from, Vector2 to)
	{
		Engine.TouchDown(0, from);
		Engine.Frame();
		for (int i = 1; i <= 6; i++)
		{
			Engine.TouchMove(0, from + (to - from) * (i / 6f));
			Engine.Frame();
		}
		Engine.TouchUp(0);
		Engine.Frame();
	}

	public static void PrintScreen()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "]");
		foreach (TextMesh tm in UnityEngine.Object.FindObjectsOfType<TextMesh>())
			Console.WriteLine(tm.name + ": " + (tm.text ?? "").Replace("\n", "\\n"));
	}
}
