/*
 * Drives this level's scene effects in response to game events. Bowling results play monster
 * sprite animations and start or stop the sheep jumping. The ball dust and water splash effects
 * are either attached to the object named "BowlingBall" or parked far off on the z axis. Rolling
 * attaches the dust to the ball, Gutterball moves that attachment to the splash, and ResetPlayer
 * and ResetFrame detach both and reset every sheep. Each frame, Update hides the dust while it has
 * no visible parent and stops its emission while the parent is above height 20. Start begins a
 * blink loop that reschedules itself.
 */
using System;
using UnityEngine;

[Serializable]
public class BarnyardLevel : MonoBehaviour
{
	public GameObject ParticleSplash;

	public GameObject ParticleSplash2;

	public PositionConstraint BallDust;

	public ParticleEmitter BallDustEmit;

	public PackedSprite Monster;

	public Sheep[] Sheeps;

	public virtual void ResetPlayer()
	{
		StopJumping();
		BallDustEmit.ClearParticles();
		BallDust.Parent = null;
		Vector3 position = BallDust.gameObject.transform.position;
		// Setting z to 3000 moves the dust out of view instead of disabling it. Update repeats
		// this every frame while no visible parent is set.
		position.z = 3000;
		BallDust.gameObject.transform.position = position;
		ResetSheep();
		Vector3 splashPosition = ParticleSplash2.transform.position;
		splashPosition.z = 3000;
		ParticleSplash2.transform.position = splashPosition;
		(ParticleSplash2.GetComponent("PositionConstraint") as PositionConstraint).Parent = null;
	}

	public virtual void ResetFrame()
	{
		StopJumping();
		BallDustEmit.ClearParticles();
		BallDust.Parent = null;
		Vector3 position = BallDust.gameObject.transform.position;
		position.z = 3000;
		BallDust.gameObject.transform.position = position;
		ResetSheep();
		Vector3 splashPosition = ParticleSplash2.transform.position;
		splashPosition.z = 3000;
		ParticleSplash2.transform.position = splashPosition;
		(ParticleSplash2.GetComponent("PositionConstraint") as PositionConstraint).Parent = null;
	}

	public virtual void Gutterball()
	{
		Debug.Log("Attach water sprite");
		BallDust.Parent = null;
		Vector3 position = BallDust.gameObject.transform.position;
		position.z = 3000;
		BallDust.gameObject.transform.position = position;
		(ParticleSplash2.GetComponent("PositionConstraint") as PositionConstraint).Parent = GameObject.Find("BowlingBall");
		BallDustEmit.emit = false;
		Monster.PlayAnim(2);
	}

	public virtual void Rolling()
	{
		BallDust.gameObject.SetActiveRecursively(true);
		BallDust.Parent = GameObject.Find("BowlingBall");
	}

	public virtual void Update()
	{
		if (BallDust.Parent == null || BallDust.Parent.renderer.enabled != true)
		{
			Vector3 position = BallDust.gameObject.transform.position;
			position.z = 3000;
			BallDust.gameObject.transform.position = position;
		}
		// With a parent at y 35, no dust is emitted. With one at y 10, dust is emitted. Without a
		// parent, emission stays on but the dust is parked far away.
		if (BallDust.Parent && BallDust.Parent.transform.position.y > 20)
		{
			BallDustEmit.emit = false;
		}
		else
		{
			BallDustEmit.emit = true;
		}
	}

	public virtual void SPLIT710()
	{
		Monster.PlayAnim(2);
	}

	public virtual void SPLIT()
	{
		Monster.PlayAnim(2);
	}

	public virtual void Miss()
	{
		Monster.PlayAnim(2);
	}

	public virtual void Most()
	{
		Monster.PlayAnim(1);
	}

	public virtual void Double()
	{
		KeepJumping();
		Monster.PlayAnim(1);
	}

	public virtual void Turkey()
	{
		KeepJumping();
		Monster.PlayAnim(1);
	}

	public virtual void StrikeAudio()
	{
		KeepJumping();
		Monster.PlayAnim(1);
	}

	public virtual void Blink()
	{
		if (Monster.CurAnimIndex == 0)
		{
			Monster.PlayAnim(3);
		}
		// Blink reschedules itself through Invoke, so it runs for the life of the component.
		// Animation 3 is only requested while index 0 is current. The int overload of Random.Range
		// excludes its maximum, so the delay is a whole number of seconds from 1 to 14.
		Invoke("Blink", UnityEngine.Random.Range(1, 15));
	}

	public virtual void Start()
	{
		Blink();
	}

	public virtual void KeepJumping()
	{
		for (int i = 0; i < Sheeps.Length; i++)
		{
			Sheeps[i].KeepJumping = true;
		}
	}

	public virtual void StopJumping()
	{
		for (int i = 0; i < Sheeps.Length; i++)
		{
			Sheeps[i].KeepJumping = false;
		}
	}

	public virtual void ResetSheep()
	{
		for (int i = 0; i < Sheeps.Length; i++)
		{
			Sheeps[i].Reset();
		}
	}
}
