// The start: plays Unity's part for the game. It loads MENU_Intro, runs frames on the game clock and
// takes typed commands, one a line; it prints level loads, Debug.Log lines, what `show` shows, and
// "quit" when the game quits.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs the game from text commands. The constructor resets Engine, registers the levels and loads
/// MENU_Intro. Command splits each line into words and calls the matching Engine input, then steps
/// frames so the effect shows at once. Show reports the loaded levels, the panels on screen with
/// their controls, the animations playing and the sounds sounding. Main feeds lines either from
/// piped input, where time moves only through commands, or from a terminal, where frames also run
/// while waiting.
/// </summary>
public class Player
{
	/// <summary>
	/// One fixed screen point, used for every touch and as the start of each swipe.
	/// </summary>
	static readonly Vector3 TouchAt = new Vector3(500f, 300f, 0f);

	public static void Main(string[] args)
	{
		// The first argument is always taken as the save folder. Any argument equal to "gamepad"
		// also connects a gamepad.
		Player player = new Player(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save"), Console.WriteLine, args.Contains("gamepad"));
		// With piped input, each line runs in order, and reading stops at the end of input or when
		// the game asks to quit.
		if (Console.IsInputRedirected)
		{
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) player.Command(line);
			return;
		}
		// At a terminal the game goes on in real time between the typed commands.
		BlockingCollection<string> lines = new BlockingCollection<string>();
		// A background reader thread, so the main loop can keep stepping. CompleteAdding at the
		// end of input lets IsCompleted turn true once the queue is empty.
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (!Engine.QuitRequested && !lines.IsCompleted)
		{
			string line;
			// Waits at most one frame's time for a line, then steps a frame if none came.
			if (lines.TryTake(out line, (int)(Engine.FrameSeconds * 1000))) player.Command(line);
			else Engine.Step();
		}
	}

	/// <summary>A fresh start of the game with its saves in the folder: MENU_Intro is loaded.</summary>
	public Player(string saveFolder, Action<string> output, bool gamepad = false)
	{
		// Reset comes first. The static InputCallback is then cleared so handlers from an earlier
		// game do not receive this game's input.
		Engine.Reset();
		InputManager.InputCallback = null;
		Engine.Output = output;
		Engine.SaveFolder = saveFolder;
		// Registered before the load so that the name MENU_Intro resolves.
		Levels.Register();
		if (gamepad) Engine.ConnectGamepad("gamepad");
		Engine.LoadLevel("MENU_Intro", false);
	}

	public void Command(string line)
	{
		// float.Parse raises FormatException and Enum.Parse raises ArgumentException on bad words,
		// so a mistyped number or key prints a message instead of stopping. Other exceptions pass
		// through.
		try { Run(line); }
		catch (Exception e) when (e is FormatException || e is ArgumentException) { Engine.Print("bad command: " + line); }
	}

	void Run(string line)
	{
		// Quoted runs stay as one word with their quotes removed. For example, tap "Start Game"
		// becomes tap and Start Game.
		List<string> w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Cast<Match>().Select(m => m.Value.Trim('"')).ToList();
		if (w.Count == 0) return;
		// The key is the verb plus the count of arguments. For example, hold Start 2 becomes
		// "hold/2", and a wrong count falls to the default case.
		switch (w[0] + "/" + (w.Count - 1))
		{
			case "wait/1": Engine.Run(Number(w[1])); break;
			case "show/0": foreach (string l in Show()) Engine.Print(l); break;
			case "tap/1": Touch(w[1], 0f); break;
			case "hold/2": Touch(w[1], Number(w[2])); break;
			case "drag/3": Drag(w[1], Number(w[2]), Number(w[3])); break;
			case "swipe/1": Swipe(Number(w[1])); break;
			case "key/1": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Engine.Step(); break;
			case "button/1":
			case "button/2":
				Engine.SetButton(w[1], true);
				Engine.Step();
				// The press has already taken one frame, so only the rest of the time is run. For
				// example, button Fire 1 steps once, runs 1 s minus a frame, and then releases.
				if (w.Count > 2) Engine.Run(Number(w[2]) - Engine.FrameSeconds);
				Engine.SetButton(w[1], false);
				Engine.Step();
				break;
			// Only sets the value. It takes effect at the next step.
			case "axis/2": Engine.SetAxis(w[1], Number(w[2])); break;
			case "tilt/1": Engine.SetAcceleration(Number(w[1])); break;
			case "hit/2":
				// The second name is looked up only when the first is found, so at most one "no
				// object" message is printed.
				GameObject obj = Find(w[1]), other = obj ? Find(w[2]) : null;
				if (other) { Engine.Hit(obj, other); Engine.Step(); }
				break;
			case "send/2":
			case "send/3":
				GameObject receiver = Find(w[1]);
				// The optional argument is tried as an int, then as a float, then kept as text.
				// For example, "3" becomes 3, "2.5" becomes 2.5f and "abc" stays a string.
				if (receiver) { receiver.SendMessage(w[2], w.Count > 3 ? Argument(w[3]) : null); Engine.Step(); }
				break;
			default: Engine.Print("unknown command: " + line); break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same way whatever the machine's locale.
	/// </summary>
	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static object Argument(string s)
	{
		int i;
		float f;
		if (int.TryParse(s, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return s;
	}

	static GameObject Find(string name)
	{
		// Takes the first active object with that name. Inactive objects with the same name are
		// skipped.
		GameObject go = Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		if (go == null) Engine.Print("no object " + name);
		return go;
	}

	/// <summary>A button on screen: its panel, and every panel above it, is shown.</summary>
	static UIButton Control(string name)
	{
		UIButton button = Engine.Components<UIButton>().FirstOrDefault(b => b.name == name && b.gameObject.activeInHierarchy);
		if (button == null) Engine.Print("no control " + name);
		else if (!OnScreen(button.transform)) { Engine.Print(name + " is not on screen"); button = null; }
		return button;
	}

	/// <summary>
	/// Starts at the object itself and walks up to the top. Any UIPanel on the way that is not
	/// shown hides everything under it.
	/// </summary>
	static bool OnScreen(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			UIPanel panel = t.GetComponent<UIPanel>();
			if (panel != null && !panel.shown) return false;
		}
		return true;
	}

	/// <summary>A touch pressed on the control, held for the seconds given, and released.</summary>
	static void Touch(string name, float seconds)
	{
		UIButton button = Control(name);
		if (button == null) return;
		button.Touch(POINTER_INFO.INPUT_EVENT.PRESS, TouchAt, TouchAt);
		Engine.Step();
		// The hold lasts a whole number of frames. For example, 0.5 s at 0.02 s a frame gives 25
		// frames, and a tap (0 s) gives none.
		for (int i = 0; i < (int)Math.Round(seconds / Engine.FrameSeconds); i++)
		{
			button.Touch(POINTER_INFO.INPUT_EVENT.NO_CHANGE, TouchAt, TouchAt);
			Engine.Step();
		}
		button.Touch(POINTER_INFO.INPUT_EVENT.TAP, TouchAt, TouchAt);
		Engine.Step();
	}

	/// <summary>A touch pressed on the control, moved by dx, dy over ten frames, and dropped.</summary>
	static void Drag(string name, float dx, float dy)
	{
		UIButton button = Control(name);
		if (button == null) return;
		button.Touch(POINTER_INFO.INPUT_EVENT.PRESS, TouchAt, TouchAt);
		// Drag reports whether the drag goes on. Once it returns false, no more updates are sent
		// and there is no drop.
		bool dragging = button.Drag(EZDragDropEvent.Begin, TouchAt, TouchAt);
		Engine.Step();
		for (int i = 1; i <= 10 && dragging; i++)
		{
			// Each update moves a tenth further. For example, with dx 100, step 3 is 30 pixels
			// along.
			dragging = button.Drag(EZDragDropEvent.Update, TouchAt, TouchAt + new Vector3(dx, dy, 0f) * (i / 10f));
			Engine.Step();
		}
		if (dragging) button.Drag(EZDragDropEvent.Dropped, TouchAt, TouchAt + new Vector3(dx, dy, 0f));
		// The release is always sent, at the full offset, whether or not the drop happened.
		button.Touch(POINTER_INFO.INPUT_EVENT.RELEASE_OFF, TouchAt, TouchAt + new Vector3(dx, dy, 0f));
		Engine.Step();
	}

	/// <summary>A touch off the controls that moves dx pixels sideways over five frames and lifts.</summary>
	static void Swipe(float dx)
	{
		// Sends six touches: Began at TouchAt, four Moved steps of dx/5 each, and Ended at the
		// full offset. For example, dx 100 gives x positions 500, 520, 540, 560, 580 and 600.
		for (int i = 0; i <= 5; i++)
		{
			Engine.SetTouch(new UnityEngine.Touch
			{
				position = new Vector2(TouchAt.x + dx * i / 5f, TouchAt.y),
				deltaPosition = new Vector2(i == 0 ? 0f : dx / 5f, 0f),
				phase = i == 0 ? TouchPhase.Began : i == 5 ? TouchPhase.Ended : TouchPhase.Moved,
			});
			Engine.Step();
		}
	}

	/// <summary>What a player sees and hears: the levels, each panel on screen with its texts and controls, and the sounds playing.</summary>
	public static List<string> Show()
	{
		List<string> lines = new List<string> { "levels: " + string.Join(" + ", Engine.LoadedLevels) };
		// Panels nested inside a shown panel get their own line here, because Controls skips child
		// panels.
		foreach (UIPanel panel in Engine.Components<UIPanel>().Where(p => p.gameObject.activeInHierarchy && OnScreen(p.transform)))
		{
			lines.Add("panel " + panel.name);
			Controls(panel.transform, lines);
		}
		foreach (Animation animation in Engine.Components<Animation>().Where(a => a.gameObject.activeInHierarchy && a.isPlaying))
			lines.Add("animation " + animation.name + ": " + animation.Playing);
		// Sounds are grouped by name, so two sources sounding the same clip print once with "x2".
		foreach (var sound in Engine.Components<AudioSource>().Where(s => s.gameObject.activeInHierarchy).SelectMany(s => s.Sounding()).GroupBy(s => s))
			lines.Add("sound " + sound.Key + (sound.Count() > 1 ? " x" + sound.Count() : ""));
		return lines;
	}

	static void Controls(Transform parent, List<string> lines)
	{
		foreach (Transform t in parent)
		{
			// Inactive objects are skipped. Nested panels are skipped too, because Show lists them
			// on their own.
			if (!t.gameObject.activeInHierarchy || t.GetComponent<UIPanel>() != null) continue;
			UIButton button = t.GetComponent<UIButton>();
			SpriteText label = t.GetComponent<SpriteText>();
			UISlider slider = t.GetComponent<UISlider>();
			UIScrollList scroll = t.GetComponent<UIScrollList>();
			UIListItemContainer item = t.GetComponent<UIListItemContainer>();
			UIButton owner = t.parent.GetComponent<UIButton>();
			Renderer shown = t.GetComponent<Renderer>();
			if (button != null)
				lines.Add("  [" + t.name + "] " + button.Text + (button.controlIsEnabled ? "" : " (disabled)") + (button.controlState == UIButton.CONTROL_STATE.OVER ? " (highlighted)" : ""));
			// A button's own label is skipped, because the button's line already shows its text.
			if (label != null && label.Text.Length > 0 && (owner == null || owner.spriteText != label)) lines.Add("  " + t.name + ": " + label.Text);
			if (slider != null) lines.Add("  " + t.name + " = " + slider.Value.ToString("F2", CultureInfo.InvariantCulture));
			if (scroll != null) lines.Add("  " + t.name + " scrolled " + scroll.ScrollPosition.ToString("F2", CultureInfo.InvariantCulture));
			if (item != null && item.Text.Length > 0) lines.Add("  " + t.name + ": " + item.Text);
			// Only enabled renderers whose material has a texture are reported, by the texture's
			// name.
			if (shown != null && shown.enabled && shown.sharedMaterial != null && shown.sharedMaterial.mainTexture) lines.Add("  " + t.name + " shows " + shown.sharedMaterial.mainTexture.name);
			// Goes down through the whole subtree depth-first, so nested controls follow their
			// parent in the listing.
			Controls(t, lines);
		}
	}
}
