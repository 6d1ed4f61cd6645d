// The host's commands: what a player does (wait, click, throw, press buttons, load a scene) and what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class HostCommands
{
	/// <summary>
	/// Each Frame advances the game by this many seconds, so "wait 1" runs 50 frames.
	/// </summary>
	public const float FrameTime = 0.02f;
	internal static readonly StringBuilder Out = new StringBuilder();

	// registers the scenes and prefabs, resets the engine and loads "Intro"; returns what it printed
	public static string Start()
	{
		Scenes.Register();
		EngineLoop.Reset();
		UnityEngine.Random.seed = 1;
		LanePhysics.Reset();
		Application.dataPath = AppContext.BaseDirectory.TrimEnd('/');
		return Do(() => { Application.LoadLevel("Intro"); Frame(); });
	}

	// one command; returns what it prints, then the errors logged meanwhile
	public static string Run(string line)
	{
		// A null separator array splits on any whitespace, and RemoveEmptyEntries drops the empty
		// words that runs of spaces would leave.
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		string rest = string.Join(" ", w.Skip(1));
		return Do(() =>
		{
			switch (w[0])
			{
				case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
				case "click": Click(w.Length > 2 ? float.Parse(w[1], CultureInfo.InvariantCulture) : Screen.width / 2f, w.Length > 2 ? float.Parse(w[2], CultureInfo.InvariantCulture) : Screen.height / 2f); break;
				case "pins": LanePhysics.Choose(rest); break;
				case "throw": Throw(w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 0); break;
				// The last two words are dx and dy, and every word between the command and them is
				// the object's name, so "drag Menu System 10 -5" drags "Menu System". With fewer
				// than two numbers the parse or the index fails and Do reports a bad command.
				case "drag": Drag(string.Join(" ", w.Skip(1).Take(w.Length - 3)), float.Parse(w[w.Length - 2], CultureInfo.InvariantCulture), float.Parse(w[w.Length - 1], CultureInfo.InvariantCulture)); break;
				case "send": Send(w.Skip(1).ToArray()); Frame(); break;
				case "load": Application.LoadLevel(rest); Frame(); break;
				case "show": Show(rest); break;
				case "prefs": foreach (string k in w.Skip(1)) Out.Append(k).Append(" = ").Append(Value(EngineLoop.Pref(k))).Append('\n'); break;
				default: Out.Append("unknown command: ").Append(w[0]).Append('\n'); break;
			}
		});
	}

	// a command whose numbers are missing or not numeric is reported, and the player goes on
	static string Do(Action a)
	{
		Out.Clear();
		// Counted first, so only the errors logged while this command ran are appended.
		int errors = EngineLoop.Errors.Count;
		try { a(); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Out.Append("bad command: a number is missing or not numeric\n"); }
		foreach (string e in EngineLoop.Errors.Skip(errors)) Out.Append("error: ").Append(e).Append('\n');
		return Out.ToString();
	}

	static string Value(object v)
	{
		if (v == null) return "(none)";
		if (v is string s) return "\"" + s + "\"";
		return Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	// one frame of the game, then the physics events
	public static void Frame()
	{
		EngineLoop.Step(FrameTime);
		LanePhysics.Step();
	}

	public static void Wait(float seconds)
	{
		// Seconds are rounded to a whole number of frames: 0.1 s is 5 frames, and zero or a
		// negative time runs none.
		for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
	}

	public static void Click(float x, float y)
	{
		EngineLoop.SetMousePosition(new Vector3(x, y, 0));
		// The press and the release each get their own frame, so the game sees the button go down
		// and then up.
		EngineLoop.SetMouseButton(0, true);
		Frame();
		EngineLoop.SetMouseButton(0, false);
		Frame();
	}

	static LevelController Level()
	{
		GameObject g = GameObject.Find("LevelController");
		return g ? g.GetComponent<LevelController>() : null;
	}

	// a ball waits at the start and the player may throw it
	public static bool Ready()
	{
		LevelController lc = Level();
		// A ball that is no longer kinematic has already been fired, because fireBall clears
		// isKinematic.
		if (!lc || !lc.Player || !lc.Player.BowlingBall || lc.GetIsGamePaused() || !lc.Player.BowlingBall.rigidbody.isKinematic) return false;
		string s = lc.getState();
		return s == "Aiming";
	}

	// waits for a ready ball, then swipes up the lane: spin is the sideways part (-1..1); the swipe is as long as
	// needed for the same speed down the lane whatever the spin
	public static void Throw(float spin)
	{
		// Gives the game up to 6000 frames (120 s) to bring a ball to the start.
		for (int i = 0; i < 6000 && !Ready(); i++) Frame();
		if (!Ready()) { Out.Append("no ball ready\n"); return; }
		LanePhysics.StartRoll();
		// The clamp keeps c at 0.31 or more, so dividing by it stays finite.
		float s = Mathf.Clamp(spin, -0.95f, 0.95f), c = Mathf.Sqrt(1 - s * s);
		// The swipe starts at the bottom centre, and its upward part is always 0.28 of the screen
		// height. For spin 0.6, c is 0.8, the length is 0.35 of the height and the sideways part
		// is 0.21.
		Swipe(new Vector3(Screen.width / 2f, Screen.height * 0.1f, 0), new Vector3(s, c, 0) * (0.28f / c * Screen.height));
	}

	// presses at a, moves the pointer by d over four frames, releases
	static void Swipe(Vector3 a, Vector3 d)
	{
		EngineLoop.SetMousePosition(a);
		EngineLoop.SetMouseButton(0, true);
		Frame();
		// The pointer moves a quarter of d on each of four frames.
		for (int i = 1; i <= 4; i++) { EngineLoop.SetMousePosition(a + d * (i / 4f)); Frame(); }
		EngineLoop.SetMouseButton(0, false);
		Frame();
	}

	// presses where the object is on the screen, moves the pointer by dx, dy pixels over a few frames, releases;
	// prints where the object went
	static void Drag(string name, float dx, float dy)
	{
		GameObject g = Find(name);
		if (g == null || !Camera.main) { Out.Append("no object ").Append(name).Append('\n'); return; }
		Vector3 from = g.transform.position, p = Camera.main.WorldToScreenPoint(from);
		// WorldToScreenPoint puts depth in z, and a pointer position has none.
		p.z = 0;
		Swipe(p, new Vector3(dx, dy, 0));
		Out.Append(g.name).Append(" moved from ").Append(from).Append(" to ").Append(g.transform.position).Append('\n');
	}

	// an object by name (or path "a/b"), active ones first; null when there is none
	public static GameObject Find(string path)
	{
		string[] p = path.Split('/');
		// An active object wins over an inactive one with the same name, because the inactive ones
		// are only searched on the second pass.
		foreach (bool active in new[] { true, false })
			foreach (GameObject g in EngineLoop.SceneObjects)
				if (g.name == p[0] && (g.active || !active))
				{
					// If the rest of the path is not under this match, the search goes on with the
					// next object of the same name.
					Transform t = p.Length > 1 ? g.transform.Find(string.Join("/", p.Skip(1))) : g.transform;
					if (t != null) return t.gameObject;
				}
		return null;
	}

	// send <object> <method> [arg]: the object's name may hold spaces ("Menu System"); an arg "" is the empty string
	static void Send(string[] w)
	{
		// The longest name is tried first, and w[n] is the method. For "Menu System Play", "Menu
		// System" is tried with "Play" before "Menu" is tried with "System" and arg "Play".
		for (int n = w.Length - 1; n >= 1; n--)
		{
			GameObject g = Find(string.Join(" ", w.Take(n)));
			if (g == null) continue;
			// a button can't be tapped while it is hidden or when the game took its collider away
			UIStateToggleBtn button = EngineLoop.SceneObjects.Select(o => o.GetComponent<UIStateToggleBtn>()).FirstOrDefault(b =>
				b && b.methodToInvoke == w[n] && b.scriptWithMethodToInvoke && b.scriptWithMethodToInvoke.gameObject == g);
			if (button && (!button.collider || !button.gameObject.active)) { Out.Append(button.name).Append(" can't be tapped\n"); return; }
			if (button) button.ToggleState();
			string arg = string.Join(" ", w.Skip(n + 1));
			// All words after the method are joined into one string arg.
			if (w.Length > n + 1) g.SendMessage(w[n], arg == "\"\"" ? "" : arg);
			else g.SendMessage(w[n]);
			return;
		}
		// When nothing matches, the report names every word but the last.
		Out.Append("no object ").Append(w.Length > 1 ? string.Join(" ", w.Take(w.Length - 1)) : "").Append('\n');
	}

	// the object and its active children (all of them when it is hidden) with texts and toggle states
	static void Show(string name)
	{
		GameObject g = Find(name);
		if (g == null) { Out.Append("no object ").Append(name).Append('\n'); return; }
		// A hidden root lists all of its children, since none of them would count as active.
		Show(g, 0, !g.active);
	}

	static void Show(GameObject g, int depth, bool hidden)
	{
		string pad = new string(' ', depth * 2);
		Out.Append(pad).Append(g.name);
		if (depth == 0 && hidden) Out.Append(" (hidden)");
		SpriteText t = g.GetComponent<SpriteText>();
		// The lines of a multi-line text stay indented under the object's name.
		if (t) Out.Append(" \"").Append(t.Text.Replace("\n", "\n" + pad + "   ")).Append('"');
		UIStateToggleBtn b = g.GetComponent<UIStateToggleBtn>();
		if (b) Out.Append(" [state ").Append(b.StateNum).Append(']');
		Out.Append('\n');
		foreach (Transform c in g.transform)
			if (c.gameObject.active || hidden) Show(c.gameObject, depth + 1, hidden);
	}
}
