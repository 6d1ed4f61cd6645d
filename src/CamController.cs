/*
 * Each instance gathers its direct children as camera shots on Awake and registers itself in a
 * shared static list. SetCurrentCamera picks a random shot and stops camera motion on every
 * registered controller. It then chooses a look target, and either moves the main camera along the
 * shot's CamPathPosition path with iTween or jumps it straight to the shot. LateUpdate aims the
 * camera at the chosen target after motion each frame. Destroy clears the shared list for all
 * instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CamController : MonoBehaviour
{
	/// <summary>
	/// The list is shared by all instances so StopAllCams can halt motion started by any
	/// controller. Once Destroy nulls it, StopAllCams skips the loop.
	/// </summary>
	public static List<CamController> Mgrs = new List<CamController>();

	private List<Transform> Positions;

	public string DefaultLockObject;

	private GameObject LockTarget;

	private GameObject InitLockTarget;

	private float PathFreq;

	private float PathCurDist;

	private float PathDist;

	private Transform[] path;

	private bool OnPath;

	public virtual void Init()
	{
		Positions = new List<Transform>();
		foreach (Transform child in transform)
		{
			Positions.Add(child);
		}
		Mgrs.Add(GetComponent("CamController") as CamController);
	}

	public virtual void Awake()
	{
		Init();
	}

	public virtual void SetCurrentCamera(float time)
	{
		SetCurrentCamera(time, null, null);
	}

	public virtual void SetCurrentCamera(float time, GameObject callbacktarget, string callback)
	{
		if (Positions != null && Positions.Count != 0)
		{
			// The int overload excludes the upper bound, so with 3 children the index is 0, 1 or
			// 2.
			int index = UnityEngine.Random.Range(0, Positions.Count);
			StopAllCams();
			GameObject camPosition = Positions[index].gameObject;
			CamPathPosition camPathPosition = camPosition.GetComponent("CamPathPosition") as CamPathPosition;
			// A time of -1 asks for the shot's own duration.
			if (time == -1 && camPathPosition)
			{
				time = camPathPosition.Time;
			}
			// LookAt takes precedence over InitLookAt, which takes precedence over
			// DefaultLockObject. StopAllCams has already cleared both targets, so only the chosen
			// one is set.
			if (camPosition.transform.Find("LookAt"))
			{
				LockTarget = camPosition.transform.Find("LookAt").gameObject;
			}
			else if (camPosition.transform.Find("InitLookAt"))
			{
				InitLockTarget = camPosition.transform.Find("InitLookAt").gameObject;
				Camera.main.transform.LookAt(InitLockTarget.transform.position);
			}
			else if (DefaultLockObject != string.Empty)
			{
				LockTarget = GameObject.Find(DefaultLockObject);
			}
			if (camPathPosition)
			{
				path = camPathPosition.GetPath();
				if (camPathPosition.SnapCamera)
				{
					Camera.main.transform.position = path[0].position;
					if (LockTarget)
					{
						Camera.main.transform.LookAt(LockTarget.transform.position);
					}
				}
				if (camPathPosition.MatchFinalRotation)
				{
					Hashtable hash = new Hashtable();
					hash.Add("rotation", camPathPosition.GetLastPoint());
					// With a time of 5 and a Delay of 0, the rotation runs from 0.1 s to 5.0 s and
					// ends together with the move.
					hash.Add("time", time - 0.1f);
					hash.Add("delay", camPathPosition.Delay + 0.1f);
					hash.Add("easetype", camPathPosition.Ease);
					hash.Add("looptype", camPathPosition.Loop);
					iTween.RotateTo(Camera.main.gameObject, hash);
				}
				// A positive shot Time overrides the caller's time for the move, even though the
				// rotation above used the caller's value.
				if (camPathPosition.Time > 0)
				{
					time = camPathPosition.Time;
				}
				// iTween calls the named callback method on callbacktarget when the path finishes.
				if (callbacktarget && !string.IsNullOrEmpty(callback))
				{
					Hashtable hash = new Hashtable();
					hash.Add("path", path);
					hash.Add("oncompletetarget", callbacktarget);
					hash.Add("oncomplete", callback);
					hash.Add("orienttopath", camPathPosition.OrientToPath);
					hash.Add("time", time);
					hash.Add("delay", camPathPosition.Delay);
					hash.Add("easetype", camPathPosition.Ease);
					hash.Add("looptype", camPathPosition.Loop);
					iTween.MoveTo(Camera.main.gameObject, hash);
				}
				else
				{
					Hashtable hash = new Hashtable();
					hash.Add("path", path);
					hash.Add("orienttopath", camPathPosition.OrientToPath);
					hash.Add("time", time);
					hash.Add("delay", camPathPosition.Delay);
					hash.Add("easetype", camPathPosition.Ease);
					hash.Add("looptype", camPathPosition.Loop);
					iTween.MoveTo(Camera.main.gameObject, hash);
				}
			}
			else
			{
				Camera.main.transform.position = camPosition.transform.position;
			}
		}
	}

	public virtual void StopAllCams()
	{
		if (Mgrs != null)
		{
			for (int i = 0; i < Mgrs.Count; i++)
			{
				Mgrs[i].StopCam();
			}
		}
	}

	public virtual void Destroy()
	{
		if (Mgrs != null)
		{
			Mgrs = null;
		}
	}

	public virtual void StopCam()
	{
		iTween.Stop(Camera.main.gameObject);
		path = null;
		InitLockTarget = null;
		LockTarget = null;
	}

	public virtual void LateUpdate()
	{
		// InitLookAt is applied once and then cleared, so the camera starts aimed at it and is
		// afterwards free to turn, for example with OrientToPath.
		if (InitLockTarget)
		{
			Camera.main.transform.LookAt(InitLockTarget.transform.position);
			InitLockTarget = null;
		}
		if (LockTarget)
		{
			Camera.main.transform.LookAt(LockTarget.transform.position);
		}
	}
}
