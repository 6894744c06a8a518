// The start: builds the scene and runs the frame loop of the engine stand-in from typed input. Each line is a number
// of frames (0.02 s each), then the key names to hold and axis=value pairs, e.g. "25 Space Horizontal_1=1". After
// the frames it prints the texts that show, where the players and the things in play are, and the guide lines.
// The argument "controller" reads gamepads instead of the keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

Scene.Start(args.Contains("controller") ? InputMode.Controller : InputMode.Keyboard);

string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;

	List<KeyCode> keys = new List<KeyCode>();
	Dictionary<string, float> axes = new Dictionary<string, float>();
	string unknown = null;
	foreach (string word in words.Skip(1))
	{
		string[] axis = word.Split('=');
		if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
			axes[axis[0]] = value;
		else if (Enum.TryParse(word, out KeyCode key) && !char.IsDigit(word[0]))
			keys.Add(key);
		else
			unknown = word;
	}
	if (!int.TryParse(words[0], out int frames) || unknown != null)
	{
		Console.WriteLine("unknown key: " + (unknown ?? words[0]) + "; line skipped");
		continue;
	}

	Host.Hold(keys, axes);
	for (int i = 0; i < frames; i++)
		Host.Frame();

	foreach (GameObject o in Host.Objects)
	{
		Text text = o.GetComponent<Text>();
		LineRenderer guide = o.GetComponent<PlayerNav>() == null ? null : o.GetComponent<LineRenderer>();
		if (text != null && text.enabled)
			Console.WriteLine(o.name + ": " + text.text);
		if (o.tag == "Player" || o.tag == "Package" || o.tag == "Powerup" || o.GetComponent<PackageTarget>() != null || o.GetComponent<Hazard>() != null)
			Console.WriteLine(o.name + " at " + (Vector2)o.transform.position);
		if (guide != null && guide.enabled && guide.positionCount > 0)
			Console.WriteLine(o.name + " guide line: " + guide.positionCount + " points to " + (Vector2)guide.GetPosition(guide.positionCount - 1));
	}
}
