// The physics engine's part, run after each frame: fired balls roll down the lane (-z) by their velocity; crossing a
// trigger zone sends OnTriggerEnter both ways; at the head pin the pins chosen for the roll fall; a gutter ball
// meets the gutter half way; pins a force has woken fall and sleep.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LanePhysics
{
	public const float GutterBeforeHead = 1200;
	static HashSet<int> next = new HashSet<int>(), roll = new HashSet<int>();
	static bool nextGutter, gutter;

	public static void Reset() { next.Clear(); roll.Clear(); nextGutter = gutter = false; }

	// pins <x | - | 1,2,...>: what falls on the next roll
	public static void Choose(string spec)
	{
		next.Clear();
		nextGutter = spec.Trim() == "-";
		if (spec.Trim() == "x") for (int i = 1; i <= 10; i++) next.Add(i);
		else if (!nextGutter) foreach (string n in spec.Split(',', StringSplitOptions.RemoveEmptyEntries)) next.Add(int.Parse(n));
	}

	// a ball is thrown: the choice belongs to this roll
	public static void StartRoll()
	{
		roll = next; gutter = nextGutter;
		next = new HashSet<int>(); nextGutter = false;
	}

	public static void Step()
	{
		List<GameObject> all = EngineLoop.SceneObjects.ToList();
		List<GameObject> pins = all.Where(g => g.tag == "Pins" && g.rigidbody).ToList();
		foreach (GameObject pin in pins)
			if (!pin.rigidbody.IsSleeping() && pin.rigidbody.velocity != Vector3.zero) Topple(pin);
		PinController setup = all.Select(g => g.GetComponent<PinController>()).FirstOrDefault(p => p);
		if (!setup) return;
		float head = setup.transform.position.z;
		List<GameObject> zones = all.Where(g => g.active && g.collider && g.collider.enabled && g.collider.isTrigger).ToList();
		GameObject gutterObj = all.FirstOrDefault(g => g.name == "gutter");
		foreach (GameObject ball in all.Where(g => g.name == "BowlingBall" && g.active && g.rigidbody && !g.rigidbody.isKinematic && g.rigidbody.velocity != Vector3.zero))
		{
			Vector3 v = ball.rigidbody.velocity;
			float z0 = ball.transform.position.z;
			ball.transform.position += v * Time.deltaTime;
			float z1 = ball.transform.position.z;
			var events = new List<KeyValuePair<float, Action>>();
			foreach (GameObject zone in zones)
				events.Add(new KeyValuePair<float, Action>(zone.transform.position.z, () =>
				{
					if (!ball || !zone) return;
					ball.SendMessage("OnTriggerEnter", zone.collider, SendMessageOptions.DontRequireReceiver);
					zone.SendMessage("OnTriggerEnter", ball.collider, SendMessageOptions.DontRequireReceiver);
				}));
			if (gutter && gutterObj)
				events.Add(new KeyValuePair<float, Action>(head + GutterBeforeHead, () =>
				{
					gutter = false;
					ball.SendMessage("OnCollisionEnter", new Collision(gutterObj, v), SendMessageOptions.DontRequireReceiver);
				}));
			events.Add(new KeyValuePair<float, Action>(head, () => HeadPin(ball, pins, v)));
			foreach (var e in events.Where(e => (z0 > e.Key && z1 <= e.Key) || (z0 < e.Key && z1 >= e.Key)).OrderBy(e => Math.Abs(e.Key - z0)).ToList())
				e.Value();
		}
	}

	// the chosen pins fall; the ball meets the first of them; every pin goes to sleep
	static void HeadPin(GameObject ball, List<GameObject> pins, Vector3 v)
	{
		List<GameObject> fall = pins.Where(p => p.active && roll.Contains(Number(p))).OrderBy(Number).ToList();
		roll = new HashSet<int>();
		foreach (GameObject pin in fall) pin.transform.rotation = Quaternion.Euler(90, 0, 0);
		if (fall.Count > 0 && ball) ball.SendMessage("OnCollisionEnter", new Collision(fall[0], v), SendMessageOptions.DontRequireReceiver);
		foreach (GameObject pin in pins) pin.rigidbody.Sleep();
	}

	static void Topple(GameObject pin)
	{
		pin.transform.rotation = Quaternion.Euler(90, 0, 0);
		pin.rigidbody.Sleep();
	}

	static int Number(GameObject pin)
	{
		return int.TryParse(pin.name.Replace("Pin_", ""), out int n) ? n : 0;
	}
}
