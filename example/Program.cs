/*
 * Drives the game from standard input. Boot loads GameAssets, registers scene builders 0 and 1,
 * loads scene 0 and runs one frame; Main then passes each line to Execute until "quit" or the end
 * of input. Execute splits a line into words, dispatches to a command helper and advances one
 * frame afterwards, except after wait, an unknown command or a caught error. Find locates objects,
 * Send calls methods or sets members by reflection, Show and Players report state, and all output
 * is gathered in a StringBuilder and returned as text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The start: does Unity's part. It registers the builders of scenes 0 and 1, loads scene 0
/// and reads typed commands, one a line, from standard input (see README).</summary>
public static class Program
{
	/// <summary>Seconds of one frame; every command is followed by one frame, as the next frame follows input.</summary>
	public const float FrameTime = 0.02f;

	public static void Main()
	{
		Boot();
		string line;
		// ReadLine returns null at the end of input, which ends the loop like "quit".
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			// Write, not WriteLine: every output line already ends with AppendLine's newline.
			Console.Write(Execute(line));
		}
	}

	/// <summary>Loads the assets, registers the scenes and opens scene 0.</summary>
	public static void Boot()
	{
		// The assets load first because the scene builders read them.
		GameAssets.Load();
		SceneManager.RegisterScene(0, "StartScreen", StartScene.Build);
		SceneManager.RegisterScene(1, "Match", MatchScene.Build);
		SceneManager.LoadNow(0);
		// One frame after the load, as Execute runs one after each command.
		Host.Frame(FrameTime);
	}

	/// <summary>Runs one typed command and returns what it shows.</summary>
	public static string Execute(string line)
	{
		var output = new StringBuilder();
		// Runs of spaces collapse because empty entries are dropped. A blank line or a line
		// starting with "#" does nothing and runs no frame.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return "";
		try
		{
			switch (words[0])
			{
				// Everything after the method name is joined into one argument: "send Inventory
				// EquipItem" passes none, and "send X value 0.5" passes "0.5".
				case "send": Send(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null, output); break;
				case "click": Click(words[1], output); break;
				case "text": TypeText(words[1], string.Join(" ", words.Skip(2)), output); break;
				// All words between the first and the last form the key name, and only a last word
				// of "down" presses the key; "key left shift down" presses "left shift".
				case "key": UnityEngine.Input.SetKey(UnityEngine.Input.KeyFromName(string.Join(" ", words.Skip(1).Take(words.Length - 2))), words[words.Length - 1] == "down"); break;
				case "mouse": Mouse(Number(words[1]), Number(words[2]), words[3]); break;
				// wait returns early because Host.Run already advances its own frames.
				case "wait": Host.Run(Number(words[1]), FrameTime); return output.ToString();
				case "show": Show(Find(words[1]), output); break;
				case "players": Players(output); break;
				case "scene": SceneManager.LoadScene(int.Parse(words[1])); break;
				// Unknown commands return without running a frame.
				default: output.AppendLine("unknown command: " + words[0]); return output.ToString();
			}
		}
		catch (Exception e) when (e is CommandException || e is IndexOutOfRangeException || e is FormatException)
		{
			output.AppendLine(e is CommandException ? e.Message : "usage: see README (" + line.Trim() + ")");
			return output.ToString();
		}
		Host.Frame(FrameTime);
		return output.ToString();
	}

	class CommandException : Exception { public CommandException(string message) : base(message) { } }

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>The named object: an active one first, else an inactive one; "Parent/Child" paths work too,
	/// and "Name#N" picks the N-th object of that name.</summary>
	static GameObject Find(string name)
	{
		// LastIndexOf splits at the final "#", and hash > 0 treats a leading "#" as part of a
		// plain name. N counts from 1: "Slot#2" skips one match. N of 1 or less gives the first
		// match.
		int hash = name.LastIndexOf('#');
		if (hash > 0)
		{
			string baseName = name.Substring(0, hash);
			GameObject nth = Host.LiveObjects().Where(g => g.name == baseName).Skip(int.Parse(name.Substring(hash + 1)) - 1).FirstOrDefault();
			return nth ?? throw new CommandException("no object named " + name);
		}
		// GameObject.Find sees only active objects, so inactive ones are reached through the
		// fallback search.
		GameObject go = GameObject.Find(name);
		if (go == null)
			go = Host.LiveObjects().FirstOrDefault(g => g.name == name || Path(g) == name || Path(g).EndsWith("/" + name));
		if (go == null) throw new CommandException("no object named " + name);
		return go;
	}

	/// <summary>
	/// Builds the path from the root down, for example "HUD/Inventory/EquipButton".
	/// </summary>
	static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

	static void Send(string objectName, string method, string argument, StringBuilder output)
	{
		GameObject go = Find(objectName);
		foreach (Component c in go.GetComponents<Component>())
		{
			// The first component, in GetComponents order, with a public method of that name
			// taking 0 or 1 parameters wins; among overloads, the first one listed wins.
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.Where(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1)).FirstOrDefault();
			if (m == null) continue;
			object[] args = argument == null ? null : new[] { Convert(argument, m.GetParameters()[0].ParameterType) };
			object result = m.Invoke(c, args);
			// Results from non-void methods are printed, except enumerators returned by coroutine
			// methods.
			if (result != null && m.ReturnType != typeof(void) && !(result is System.Collections.IEnumerator)) output.AppendLine(result.ToString());
			return;
		}
		// No such method: with a value, a public field or property of that name is set (a slider's value,
		// a switch left to the inspector), as the editor or a dragged handle would set it.
		foreach (Component c in argument == null ? new Component[0] : go.GetComponents<Component>())
		{
			// A field of that name is tried before a property, and read-only properties are
			// skipped.
			FieldInfo f = c.GetType().GetField(method, BindingFlags.Public | BindingFlags.Instance);
			PropertyInfo p = f == null ? c.GetType().GetProperty(method, BindingFlags.Public | BindingFlags.Instance) : null;
			if (f != null) f.SetValue(c, Convert(argument, f.FieldType));
			else if (p != null && p.CanWrite) p.SetValue(c, Convert(argument, p.PropertyType));
			else continue;
			return;
		}
		throw new CommandException("no public method " + method + (argument == null ? "()" : "(arg)") + " on " + objectName);
	}

	static object Convert(string value, Type type)
	{
		if (type == typeof(string)) return value;
		if (type.IsEnum) return Enum.Parse(type, value, true);
		if (type == typeof(bool)) return bool.Parse(value);
		if (type == typeof(Vector2) || type == typeof(Vector3)) // "x,y" or "x,y,z": a joystick's axis, a position
		{
			// A 0 is appended so "x,y" also fills a Vector3: "1,2" becomes [1, 2, 0].
			float[] v = value.Split(',').Select(Number).Concat(new[] { 0f }).ToArray();
			return type == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// Unity object arguments are looked up by name, and GetComponent picks the requested
			// component type.
			GameObject go = Find(value);
			return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
		}
		// Anything else goes through ChangeType with the invariant culture, so "0.5" parses the
		// same everywhere.
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	static void Click(string objectName, StringBuilder output)
	{
		GameObject go = Find(objectName);
		// Objects that are hidden, or whose parent is hidden, cannot be clicked.
		if (!go.activeInHierarchy) throw new CommandException(objectName + " is not shown");
		var data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
		// Execute returns false when no component handles pointer clicks.
		if (!ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler))
			throw new CommandException(objectName + " takes no click");
	}

	static void TypeText(string objectName, string value, StringBuilder output)
	{
		GameObject go = Find(objectName);
		InputField field = go.GetComponent<InputField>();
		if (field != null)
		{
			// The text is set between activation and deactivation, as when a user types into the
			// field.
			field.ActivateInputField();
			field.text = value;
			field.DeactivateInputField();
			return;
		}
		Text text = go.GetComponent<Text>() ?? throw new CommandException(objectName + " has no text to type into");
		text.text = value;
	}

	/// <summary>The pointer at world point (X, Y) of the main camera (screen pixels when there is none).</summary>
	static void Mouse(float x, float y, string action)
	{
		Vector3 p = new Vector3(x, y, 0);
		// World coordinates are converted to screen pixels, and the depth is dropped.
		if (Camera.main != null) p = Camera.main.WorldToScreenPoint(p);
		UnityEngine.Input.mousePosition = new Vector3(p.x, p.y, 0);
		// "drag" only moves the pointer and leaves the button state unchanged.
		if (action == "down") UnityEngine.Input.SetMouseButton(0, true);
		else if (action == "up") UnityEngine.Input.SetMouseButton(0, false);
		else if (action != "drag") throw new CommandException("mouse X Y down|drag|up");
	}

	static void Show(GameObject go, StringBuilder output)
	{
		output.AppendLine(go.name + (go.activeInHierarchy ? " (shown)" : " (hidden)"));
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
		{
			GameObject g = t.gameObject;
			string text = g.GetComponent<Text>()?.text ?? g.GetComponent<InputField>()?.text;
			Slider slider = g.GetComponent<Slider>();
			Toggle toggle = g.GetComponent<Toggle>();
			// When an object has several controls, text wins over slider and slider over toggle;
			// objects with none of these and no Button are left out of the list.
			string value = text != null ? "\"" + text + "\"" : slider != null ? slider.value.ToString(CultureInfo.InvariantCulture) : toggle != null ? (toggle.isOn ? "on" : "off") : null;
			if (value == null && g.GetComponent<Button>() == null) continue;
			// Labels are paths relative to the shown object, with its path and the slash removed.
			string label = g == go ? "" : Path(g).Substring(Path(go).Length + 1);
			output.AppendLine("  " + label + (g.activeInHierarchy ? "" : " (hidden)") + (value != null ? ": " + value : " [button]"));
		}
	}

	static void Players(StringBuilder output)
	{
		World world = World.globals;
		// World.globals is null outside a match.
		if (world == null) { output.AppendLine("no match"); return; }
		foreach (Controller c in world.allPlayers)
		{
			// Null entries in allPlayers are skipped.
			if (c == null) continue;
			Vector3 p = c.transform.position;
			output.AppendLine(string.Format(CultureInfo.InvariantCulture,
				"{0}{1}: health {2:0.#} shield {3:0.#} lives {4} state {5}{6} at ({7:0.00}, {8:0.00}) arrow {9} x{10} item {11} x{12} gems {13}",
				c == world.currentPlayer ? "* " : "  ", c.name, c.health, c.shield, c.livesRemaining, c.curState,
				c.Dead ? " dead" : "", p.x, p.y,
				c.currentArrow?.Name, c.currentArrow?.Count, c.currentItem?.Name, c.currentItem?.Count, c.jemsCollected));
		}
		// The turn line is printed only while there is a current player.
		if (world.currentPlayer != null)
			output.AppendLine(string.Format(CultureInfo.InvariantCulture, "turn: {0}, {1:0.#} s left", world.currentPlayer.name, world.currentPlayer.timeRemaining));
	}
}
