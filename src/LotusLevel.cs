/*
 * Drives a level's two sliding doors and its gong. Either reset opens the doors and puts the gong
 * back under this object's parent, the score card closes them, and the trigger plays the gong
 * sound when allowed.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class LotusLevel : MonoBehaviour
{
	public GameObject LeftDoor;

	public GameObject RightDoor;

	public GameObject GongSound;

	public GameObject Gong;

	public bool EnableSound;

	public virtual void ResetPlayer()
	{
		EnableSound = true;
		if (Gong.transform.parent != transform.parent)
		{
			Gong.transform.parent = transform.parent;
		}
		OpenDoors();
	}

	public virtual void ResetFrame()
	{
		EnableSound = true;
		if (Gong.transform.parent != transform.parent)
		{
			Gong.transform.parent = transform.parent;
		}
		OpenDoors();
	}

	public virtual void ScoreCard()
	{
		CloseDoors();
	}

	public virtual void OpenDoors()
	{
		// Each door tweens only its x position with iTween, outward to 150 and -150 over 4
		// seconds. CloseDoors returns both to 0 over 5 seconds with a bouncing ease.
		Hashtable leftDoorMove = new Hashtable();
		leftDoorMove.Add("x", 150);
		leftDoorMove.Add("easetype", "easeOutSine");
		leftDoorMove.Add("time", 4);
		iTween.MoveTo(LeftDoor, leftDoorMove);
		Hashtable rightDoorMove = new Hashtable();
		rightDoorMove.Add("x", -150);
		rightDoorMove.Add("easetype", "easeOutSine");
		rightDoorMove.Add("time", 4);
		iTween.MoveTo(RightDoor, rightDoorMove);
	}

	public virtual void CloseDoors()
	{
		Hashtable leftDoorMove = new Hashtable();
		leftDoorMove.Add("x", 0);
		leftDoorMove.Add("easetype", "easeOutBounce");
		leftDoorMove.Add("time", 5);
		iTween.MoveTo(LeftDoor, leftDoorMove);
		Hashtable rightDoorMove = new Hashtable();
		rightDoorMove.Add("x", 0);
		rightDoorMove.Add("easetype", "easeOutBounce");
		rightDoorMove.Add("time", 5);
		iTween.MoveTo(RightDoor, rightDoorMove);
	}

	public virtual void DoActivateTrigger()
	{
		// Plays only while the SOUND preference is 1 and EnableSound is set.
		if (PlayerPrefs.GetInt("SOUND") == 1 && EnableSound)
		{
			GongSound.audio.Play();
		}
	}
}
