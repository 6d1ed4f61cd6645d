// Stands in for iTween (Bob Berkebile's tween library): each tween is an iTween component on its target; easing is linear for every type.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, spring, elastic, easeInOutSine, easeOutSine, easeOutBounce }
	public enum LoopType { none, loop, pingPong }

	string kind, prop;
	Hashtable args;
	float time = 1, delay, wait, t, lastReal;
	bool real, local, started, reverse, orient;
	LoopType loop;
	Vector3 from, to;
	Vector3[] pts;
	float length;
	List<Renderer> rends;
	Color[] fromColors, toColors;
	static readonly List<iTween> all = new List<iTween>();

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punchscale", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shakeposition", args); }

	// Editor gizmo: nothing to draw here.
	public static void DrawPath(Transform[] path, Color color) { }

	public static void Stop() { foreach (iTween tw in Live()) tw.Kill(); }

	public static void Stop(GameObject target) { foreach (iTween tw in Live()) if (tw.gameObject == target) tw.Kill(); }

	// every tween not yet destroyed
	static List<iTween> Live()
	{
		all.RemoveAll(tw => tw.args == null || !tw || !tw.gameObject);
		return new List<iTween>(all);
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		if (!target) return;
		iTween tw = target.AddComponent<iTween>();
		all.Add(tw);
		tw.kind = kind;
		tw.args = args;
		tw.delay = tw.wait = tw.F("delay", 0);
		tw.real = args.Contains("ignoretimescale") && Convert.ToBoolean(args["ignoretimescale"]);
		tw.lastReal = Time.realtimeSinceStartup;
	}

	void Kill()
	{
		args = null;
		started = false;
		enabled = false;
		Destroy(this);
	}

	float F(string key, float d) { return args.Contains(key) ? Convert.ToSingle(args[key]) : d; }

	Vector3 XYZ(Vector3 v)
	{
		v.x = F("x", v.x); v.y = F("y", v.y); v.z = F("z", v.z);
		return v;
	}

	Vector3 Arg(string key, Vector3 d, Func<Transform, Vector3> ofTransform)
	{
		object o = args[key];
		return o == null ? d : o is Transform ? ofTransform((Transform)o) : (Vector3)o;
	}

	void Begin()
	{
		started = true;
		foreach (iTween tw in Live())
			if (tw != this && tw.gameObject == gameObject && tw.started && tw.kind == kind) tw.Kill();
		local = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
		orient = args.Contains("orienttopath") && Convert.ToBoolean(args["orienttopath"]);
		if (args.Contains("looptype")) loop = (LoopType)Enum.Parse(typeof(LoopType), args["looptype"].ToString(), true);
		Vector3 pos = local ? transform.localPosition : transform.position;
		switch (kind)
		{
			case "move":
				List<Vector3> list = new List<Vector3>();
				if (args["path"] is Vector3[]) list.AddRange((Vector3[])args["path"]);
				else if (args["path"] is Transform[]) foreach (Transform p in (Transform[])args["path"]) list.Add(p.position);
				else list.Add(XYZ(Arg("position", pos, p => p.position)));
				if (list.Count == 1 || !args.Contains("movetopath") || Convert.ToBoolean(args["movetopath"])) list.Insert(0, pos);
				pts = list.ToArray();
				for (int i = 0; i + 1 < pts.Length; i++) length += (pts[i + 1] - pts[i]).magnitude;
				break;
			case "rotate":
				from = local ? transform.localEulerAngles : transform.eulerAngles;
				to = XYZ(Arg("rotation", from, p => p.eulerAngles));
				to = new Vector3(from.x + Turn(from.x, to.x), from.y + Turn(from.y, to.y), from.z + Turn(from.z, to.z));
				break;
			case "scale":
				from = transform.localScale;
				to = XYZ(Arg("scale", from, p => p.localScale));
				break;
			case "color":
				prop = args.Contains("namedcolorvalue") ? args["namedcolorvalue"].ToString() : "_Color";
				rends = new List<Renderer>();
				Collect(transform, !args.Contains("includechildren") || Convert.ToBoolean(args["includechildren"]));
				fromColors = new Color[rends.Count];
				toColors = new Color[rends.Count];
				for (int i = 0; i < rends.Count; i++)
				{
					fromColors[i] = rends[i].material.GetColor(prop);
					toColors[i] = args.Contains("color") ? (Color)args["color"] : fromColors[i];
					if (args.Contains("alpha")) toColors[i].a = F("alpha", 1);
				}
				break;
			default:
				from = kind == "punchscale" ? transform.localScale : pos;
				to = XYZ(Arg("amount", Vector3.zero, p => p.position));
				break;
		}
		if (args.Contains("speed")) time = (kind == "move" ? length : (to - from).magnitude) / F("speed", 1);
		else time = F("time", 1);
	}

	static float Turn(float a, float b) { return ((b - a) % 360 + 540) % 360 - 180; }

	void Collect(Transform tr, bool children)
	{
		if (tr.renderer && tr.renderer.material) rends.Add(tr.renderer);
		if (children) foreach (Transform c in tr) Collect(c, true);
	}

	/// <summary>
	/// Walks straight segments between the path points, so a path of three or more points turns
	/// sharp corners here, unlike iTween, which moves along a curve through them; with segments of
	/// length 3 and 1, p = 0.5 gives d = 2, which lands two thirds of the way along the first
	/// segment.
	/// </summary>
	Vector3 PathAt(float p)
	{
		float d = p * length;
		for (int i = 0; i + 1 < pts.Length; i++)
		{
			Vector3 seg = pts[i + 1] - pts[i];
			float s = seg.magnitude;
			if (d <= s || i + 2 == pts.Length) return s > 0 ? pts[i] + seg * Math.Min(1, d / s) : pts[i + 1];
			d -= s;
		}
		return pts[pts.Length - 1];
	}

	void Apply(float p)
	{
		switch (kind)
		{
			case "move":
				Vector3 v = PathAt(p);
				if (local) transform.localPosition = v; else transform.position = v;
				Vector3 ahead = PathAt(Math.Min(1, p + 0.01f));
				if (orient && !local && (ahead - v).magnitude > 0) transform.LookAt(ahead);
				break;
			case "rotate":
				Vector3 e = from + (to - from) * p;
				if (local) transform.localEulerAngles = e; else transform.eulerAngles = e;
				break;
			case "scale":
				transform.localScale = from + (to - from) * p;
				break;
			case "color":
				for (int i = 0; i < rends.Count; i++)
				{
					if (!rends[i]) continue;
					Color a = fromColors[i], b = toColors[i];
					Color c = new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
					rends[i].material.SetColor(prop, c);
				}
				break;
			case "punchscale":
				transform.localScale = from + to * ((float)Math.Sin(p * Math.PI * 4) * (1 - p));
				break;
			default:
				Vector3 s = to * (1 - p);
				Vector3 at = from + new Vector3(UnityEngine.Random.Range(-s.x, s.x), UnityEngine.Random.Range(-s.y, s.y), UnityEngine.Random.Range(-s.z, s.z));
				if (local) transform.localPosition = at; else transform.position = at;
				break;
		}
	}

	public void Update()
	{
		float now = Time.realtimeSinceStartup, dt = real ? now - lastReal : Time.deltaTime;
		lastReal = now;
		if (args == null || (wait -= dt) > 0) return;
		if (!started) Begin();
		t += dt;
		float p = time > 0 ? Math.Min(1, t / time) : 1;
		Apply(reverse ? 1 - p : p);
		if (p < 1) return;
		Hashtable done = args;
		if (loop == LoopType.none) Kill();
		else { if (loop == LoopType.pingPong) reverse = !reverse; t = 0; wait = delay; }
		if (!done.Contains("oncomplete")) return;
		GameObject target = done.Contains("oncompletetarget") ? (GameObject)done["oncompletetarget"] : gameObject;
		// Only the oncomplete message is sent, and it carries no argument: oncompleteparams,
		// onstart and onupdate are ignored here, while iTween sends oncompleteparams with the
		// message and calls the other callbacks too.
		if (target) target.SendMessage((string)done["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}
}
