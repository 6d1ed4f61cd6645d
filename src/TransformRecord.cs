/*
 * Samples this object's transform at a fixed interval into three lists and replays them by writing
 * the samples back to the transform. Recording and replay each keep themselves going by
 * rescheduling with Invoke every Frequency seconds, and each is gated by a flag. Stopping only
 * clears the flag, so the next scheduled call returns without rescheduling. Awake creates the
 * lists before Start may begin recording. Replay uses one shared index across the three lists.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TransformRecord : MonoBehaviour
{
	public bool RecordPosition = true;
	public bool RecordRotation = true;
	public bool RecordScale = false;
	/// <summary>
	/// Seconds between samples and between replay steps; 0.1 gives ten per second.
	/// </summary>
	public float Frequency = 0.1f;
	public bool RecordOnStart = true;
	public bool DisablePhysics = true;
	public bool DestroyCollider = true;
	public bool LoopReplay = true;
	/// <summary>
	/// This setting affects position only; rotation is always recorded in world space and scale
	/// always in local space.
	/// </summary>
	public bool IsLocal = false;

	/// <summary>
	/// Index a looping replay jumps back to.
	/// </summary>
	private int ReplayStartIndex = 0;

	private List<Vector3> Positions;
	private List<Quaternion> Rotations;
	private List<Vector3> Scales;

	private bool IsRecording = false;
	private int ReplayIndex = 0;
	private bool Replaying = false;

	public virtual void Awake()
	{
		Init();
	}

	public virtual void Start()
	{
		if (RecordOnStart)
		{
			StartRecording();
		}
	}

	public virtual void Init()
	{
		Positions = new List<Vector3>();
		Rotations = new List<Quaternion>();
		Scales = new List<Vector3>();
	}

	public virtual void Record()
	{
		if (!IsRecording)
		{
			return;
		}

		if (RecordPosition)
		{
			//Save local or world position
			if (IsLocal)
			{
				Positions.Add(gameObject.transform.localPosition);
			}
			else
			{
				Positions.Add(gameObject.transform.position);
			}
		}

		if (RecordRotation)
		{
			Rotations.Add(gameObject.transform.rotation);
		}

		if (RecordScale)
		{
			Scales.Add(gameObject.transform.localScale);
		}

		// Reschedules itself; the chain ends on the first call after StopRecording clears the
		// flag.
		Invoke("Record", Frequency);
	}

	public virtual void StartRecording()
	{
		if (IsRecording)
		{
			return;
		}

		// If recording was stopped and restarted before a pending Record fired, that call would
		// start a second chain; cancelling it prevents the double sampling.
		CancelInvoke("Record");

		IsRecording = true;
		Record();
	}

	public virtual bool IsReplaying()
	{
		return Replaying;
	}

	private void Replay()
	{

		if (!Replaying)
		{
			return;
		}

		// The end index is read on every step, so while recording continues the end keeps
		// advancing. Without looping, the method returns without rescheduling, the object stays on
		// the last sample, and Replaying stays true.
		if (ReplayIndex > GetCurrentRecordingPosition())
		{
			//Check if we're looping replay
			if (LoopReplay)
			{
				ReplayIndex = ReplayStartIndex;
			}
			else
			{
				return;
			}
		}

		// Lists whose recording was turned off stay empty and are skipped.
		if (Positions.Count != 0)
		{
			if (IsLocal)
			{
				gameObject.transform.localPosition = Positions[ReplayIndex];
			}
			else
			{
				gameObject.transform.position = Positions[ReplayIndex];
			}
		}

		if (Rotations.Count != 0)
		{
			gameObject.transform.rotation = Rotations[ReplayIndex];
		}

		if (Scales.Count != 0)
		{
			gameObject.transform.localScale = Scales[ReplayIndex];
		}

		ReplayIndex++;
		Invoke("Replay", Frequency);
	}

	public virtual void StopReplay()
	{
		Replaying = false;
	}

	public virtual void StopRecording()
	{
		IsRecording = false;
	}

	/// <summary>
	/// Returns the last index of the first non-empty list, checked in the order position, rotation,
	/// scale, or 0 when nothing has been recorded.
	/// </summary>
	public virtual int GetCurrentRecordingPosition()
	{
		if (Positions.Count != 0)
		{
			return Positions.Count - 1;
		}
		if (Rotations.Count != 0)
		{
			return Rotations.Count - 1;
		}
		else if (Scales.Count != 0)
		{
			return Scales.Count - 1;
		}
		else
		{
			return 0;
		}
	}

	public virtual void ClearRecording()
	{
		CancelInvoke("Record");
		CancelInvoke("Replay");
		StopRecording();
		StopReplay();
		Positions.Clear();
		Rotations.Clear();
		Scales.Clear();
	}

	public virtual void ReplayRecordingFromIndex(int pos)
	{
		ReplayStartIndex = pos;
		CancelInvoke("Replay");

		// Physics is turned off so the rigidbody does not fight the written transform; neither
		// StopReplay nor ClearRecording turns it back on.
		if (DisablePhysics && rigidbody)
		{
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
			rigidbody.detectCollisions = false;
		}

		ReplayIndex = ReplayStartIndex;
		Replaying = true;
		CancelInvoke("Replay");
		Replay();
	}

	public virtual void ReplayRecordingFrom(float pos)
	{
		//Get the index based on what has been recorded
		if (Positions.Count != 0)
		{
			// Maps a fraction to an index with truncation; for example, 0.5 with 11 samples gives
			// (10 * 0.5) = 5. If all lists are empty, the previous ReplayStartIndex is reused.
			ReplayStartIndex = (int)((Positions.Count - 1) * pos);
		}
		else if (Rotations.Count != 0)
		{
			ReplayStartIndex = (int)((Rotations.Count - 1) * pos);
		}
		else if (Scales.Count != 0)
		{
			ReplayStartIndex = (int)((Scales.Count - 1) * pos);
		}

		ReplayRecordingFromIndex(ReplayStartIndex);
	}

	public virtual void ReplayRecording()
	{
		ReplayRecordingFromIndex(0);
	}
}
