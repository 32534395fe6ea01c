/*
 * Drives the game from text commands. Start registers the scene builders, loads the first scene
 * and runs one frame, and must come before any Command. Command splits a line into a verb and the
 * rest, then calls Tap, Wait, Show or Set, loads a scene, or switches the network flag. Tap and
 * Show read the active scene objects and find button labels through Label. Set walks a dotted
 * field path by reflection, using Field to search base classes and Parse to turn the text into the
 * field's type.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part: registers the scenes, starts one, runs frames and passes the commands on.
/// </summary>
public static class Host
{
	public static void Start(string scene)
	{
		// Registration has to come first, because the scene is loaded by one of the names that
		// Register passes to the engine.
		Scenes.Register();
		Engine.LoadScene(scene);
		// Runs one frame so the loaded scene has had a frame before the first command is read.
		Engine.RunFrame();
	}

	public static void Wait(float seconds)
	{
		// Runs 30 frames per requested second, rounded: "wait 1.5" runs 45 frames, and zero or a
		// negative value runs none.
		for (int i = 0; i < Math.Round(seconds * 30); i++) Engine.RunFrame();
	}

	public static void Command(string line)
	{
		// Splits at the first space only, so the argument keeps its inner spaces. "set A B.c 1, 2"
		// gives "set" and "A B.c 1, 2"; a blank line gives "", which does nothing.
		string[] w = line.Trim().Split(new[] { ' ' }, 2);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		switch (w[0])
		{
			// A frame runs after the tap so the handler's effects are in place before the next
			// command.
			case "tap": Tap(arg); Engine.RunFrame(); break;
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": Show(); break;
			case "set": Set(arg); break;
			case "scene": Engine.LoadScene(arg); Engine.RunFrame(); break;
			case "network":
				// Any argument other than "off" counts as reachable.
				// GameManagerScript.CheckNetwork reads this value.
				Application.internetReachability = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "": break;
			default: Console.WriteLine("commands: tap NAME, wait SECONDS, show, set OBJECT Component.field VALUE, scene NAME, network on|off"); break;
		}
	}

	// The topmost active button of that name (or, failing that, whose label reads so).
	public static void Tap(string name)
	{
		var buttons = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.GetComponent<Button>() != null).ToList();
		// A name match wins over a label match even when the label match comes later. Among
		// duplicates, the last one in SceneObjects order is used.
		GameObject go = buttons.LastOrDefault(g => g.name == name) ?? buttons.LastOrDefault(g => Label(g) == name);
		if (go == null)
		{
			Console.WriteLine("no button " + name);
			return;
		}
		go.GetComponent<Button>().Tap();
	}

	public static string Label(GameObject go)
	{
		// Returns the text of the first TextMeshProUGUI that Engine.Tree yields for the object, or
		// null when there is none.
		return Engine.Tree(go).Select(g => g.GetComponent<TextMeshProUGUI>()).Where(t => t != null).Select(t => t.text).FirstOrDefault();
	}

	public static void Show()
	{
		Console.WriteLine("== " + Engine.SceneName);
		foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
		{
			Transform up = go.transform.parent;
			// Skips a button's "Label" child, because that text is already printed on the button's
			// own line.
			if (up != null && up.GetComponent<Button>() != null && go.name == "Label") continue;
			var text = go.GetComponent<TextMeshProUGUI>();
			var image = go.GetComponent<Image>();
			// The conditional covers the whole expression: a button prints "[name]" with its
			// quoted label, and any other object prints its name plus its text, if that text is
			// enabled.
			string s = go.GetComponent<Button>() != null ? "[" + go.name + "]" + Quote(Label(go)) : go.name
				+ (text != null && text.enabled ? Quote(text.text) : "");
			if (image != null && image.sprite != null) s += " <" + image.sprite.name + "> at " + go.transform.position;
			// s equals the bare name only when there is no text and no sprite, so such objects are
			// left out. Buttons always print because of the brackets.
			if (s != go.name) Console.WriteLine("  " + s);
		}
		SoundManager sound = SingletonMonoBehaviour<SoundManager>.Instance;
		var bgm = sound.GetComponent<AudioSource>();
		Console.WriteLine("  sound: BGM " + (bgm.clip != null && bgm.isPlaying ? bgm.clip.name : "none") + (sound.volume.Mute ? ", muted" : ""));
	}

	static string Quote(string text)
	{
		// Null or empty text prints nothing. Newlines become " / " so each object stays on one
		// output line.
		return string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", " / ") + "\"";
	}

	// As Unity's inspector does while playing: OBJECT Component.field[.field] VALUE.
	public static void Set(string arg)
	{
		// Splits into at most three parts: object name, component path and value. The value may
		// hold spaces, as in "1, 2, 3".
		string[] w = arg.Split(new[] { ' ' }, 3);
		GameObject go = Engine.SceneObjects().FirstOrDefault(g => g.name == w[0]);
		string[] path = w[1].Split('.');
		// Uses the first object with that name, then its first component whose short type name
		// equals the first path segment.
		object target = go == null ? null : go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == path[0]);
		if (target == null)
		{
			Console.WriteLine("no component " + w[0] + " " + path[0]);
			return;
		}
		// Middle segments step into field values, and only the last one is assigned. "Obj Comp.a.b
		// 3" reads a, then sets b on it. A path with no dot assigns nothing.
		for (int i = 1; i < path.Length; i++)
		{
			FieldInfo f = Field(target.GetType(), path[i]);
			if (i == path.Length - 1) f.SetValue(target, Parse(f.FieldType, w[2]));
			else target = f.GetValue(target);
		}
	}

	public static FieldInfo Field(Type t, string name)
	{
		// Walks the base types because GetField with NonPublic does not return private fields
		// declared on a base class.
		for (; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		throw new MissingFieldException(name);
	}

	static object Parse(Type t, string s)
	{
		if (t.IsArray)
		{
			// Array values are comma-separated, and each part is trimmed and parsed as the element
			// type: "1, 2" for int[] gives {1, 2}.
			string[] parts = s.Split(',');
			Array a = Array.CreateInstance(t.GetElementType(), parts.Length);
			for (int i = 0; i < parts.Length; i++) a.SetValue(Parse(t.GetElementType(), parts[i].Trim()), i);
			return a;
		}
		// Enum.Parse accepts a member name (case-sensitive) or a numeric string.
		if (t.IsEnum) return Enum.Parse(t, s);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}
}
