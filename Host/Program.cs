// The host: does Unity's part for the game's scripts on the engine stand-in. It loads scene 0, runs frames
// about 30 a second and applies each typed line of standard input between two frames.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Main owns the frame loop and Command applies one line between frames; the two share only the
/// line queue and the wait deadline that Command's result sets.
/// </summary>
public static class Program {
	public static void Main (string[] args) {
		// The first argument, when there is one, names the scene that Boot should start; without
		// it SimpleAPI keeps its own choice.
		Scenes.Register(args.Length > 0 ? args[0] : null);
		// This only records index 0; the scene is built at the end of the first Step, and its
		// Start messages run in the second.
		Application.LoadLevel(0);
		var lines = new BlockingCollection<string>();
		// Standard input is read on its own thread so a blocking ReadLine never stalls frames;
		// CompleteAdding at end of input lets the loop stop once the queue is drained, and
		// IsBackground keeps this thread from holding the process open.
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		var clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (!Application.isQuitting) {
			// The sleep is only a minimum, so each frame is given the measured seconds since the
			// last one, for example 0.034 rather than 0.033.
			Thread.Sleep(33);
			double now = clock.Elapsed.TotalSeconds;
			Application.Step((float)(now - last));
			last = now;
			string next;
			// During a wait frames still run, but no line is taken.
			if (now < waitUntil)
				continue;
			// At most one line is applied per frame; "wait 2" sets the deadline two seconds ahead,
			// so about 60 frames pass before the next line.
			if (lines.TryTake(out next))
				waitUntil = now + Command(next);
			else if (lines.IsCompleted)
				break;
		}
	}

	/// <summary>Applies one typed command; returns the seconds that frames run before the next.</summary>
	public static double Command (string line) {
		// The limit of 4 keeps the rest of the line in w[3], so a call or set value may hold
		// spaces; an empty line leaves w empty, and w[0] then throws into the catch below.
		var w = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w[0]) {
			case "press":
				Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				break;
			case "click":
				// Everything after "click " is kept as typed, so a label with spaces matches
				// GUI.Button's text exactly; Step clears it after one OnGUI pass.
				GUI.click = line.Substring(6);
				break;
			case "call":
				// Find sees only active objects, so a missing or inactive name gives null and the
				// call throws into the catch.
				GameObject.Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
				break;
			case "set":
				// Every component of the object that has a public field or writable property of
				// that name gets the value; a field is used before a property.
				foreach (var c in GameObject.Find(w[1]).GetComponents<Component>()) {
					var f = c.GetType().GetField(w[2]);
					var p = c.GetType().GetProperty(w[2]);
					if (f != null)
						f.SetValue(c, Convert.ChangeType(w[3], f.FieldType, CultureInfo.InvariantCulture));
					else if (p != null && p.CanWrite)
						p.SetValue(c, Convert.ChangeType(w[3], p.PropertyType, CultureInfo.InvariantCulture));
				}
				break;
			case "wait":
				return double.Parse(w[1], CultureInfo.InvariantCulture);
			case "show":
				Show();
				break;
			case "prefs":
				foreach (var pref in PlayerPrefs.all)
					Console.WriteLine("pref " + pref.Key + " = " + pref.Value);
				break;
			default:
				Console.WriteLine("commands: press KEY, click TEXT, call OBJECT METHOD [ARG], set OBJECT MEMBER VALUE, wait SECONDS, show, prefs");
				break;
			}
		} catch (Exception e) {
			// Any failure, such as an unknown key, a bad number or a missing object, is printed
			// and the line counts as taking no time.
			Console.WriteLine("cannot " + line + ": " + e.Message);
		}
		return 0;
	}

	/// <summary>Prints what a player would see: each active object's visible state, the selection and the IMGUI draws.</summary>
	static void Show () {
		// Roots are visited in creation order, and GetComponentsInChildren(false) skips any
		// inactive subtree.
		foreach (var root in GameObject.all.Where(g => g.transform.parent == null).ToList()) {
			foreach (var t in root.GetComponentsInChildren<Transform>(false)) {
				// Components whose State is null or empty are dropped, so an object with nothing
				// visible prints no line.
				var states = t.gameObject.GetComponents<Component>().Select(State).Where(s => !string.IsNullOrEmpty(s));
				if (states.Any())
					Console.WriteLine(t.name + ": " + string.Join(", ", states));
			}
		}
		var selected = EventSystem.current.currentSelectedGameObject;
		Console.WriteLine("selected: " + (selected ? selected.name : "none"));
		// These are the draws of the last frame's OnGUI pass, since Step clears the list before
		// each pass.
		foreach (var draw in GUI.draws)
			Console.WriteLine("gui " + draw);
	}

	static string State (Component c) {
		// Any component type not matched below falls through to null and is not printed.
		switch (c) {
		case Text text:
			return "text \"" + text.text + "\"";
		case RawImage raw:
			return "image " + (raw.texture ? raw.texture.name : "none");
		case Image image:
			return "image";
		case Slider slider:
			return "slider " + slider.value;
		case Toggle toggle:
			return "toggle " + (toggle.isOn ? "on" : "off");
		case Button button:
			return button.interactable ? "button" : "button (not interactable)";
		case Animator animator:
			return "animator " + (animator.GetCurrentAnimatorStateInfo(0).IsName("Open") ? "Open" : "Closed");
		case GUITexture gui:
			return "guitexture " + (gui.texture ? gui.texture.name : "none") + " at " + gui.pixelInset;
		case TouchController touch:
			// Only shown zones and sticks are listed, each by its index; when none are shown the
			// result is empty and Show leaves the component out.
			return string.Join(", ", touch.touchZones.Select((z, i) => z.shown ? "zone " + i + " " + z.rect : null)
				.Concat(touch.sticks.Select((s, i) => s.shown ? "stick " + i + " " + s.rect : null)).Where(s => s != null));
		}
		return null;
	}
}
