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
		Hashtable hashtable = new Hashtable();
		hashtable.Add("x", 150);
		hashtable.Add("easetype", "easeOutSine");
		hashtable.Add("time", 4);
		iTween.MoveTo(LeftDoor, hashtable);
		Hashtable hashtable2 = new Hashtable();
		hashtable2.Add("x", -150);
		hashtable2.Add("easetype", "easeOutSine");
		hashtable2.Add("time", 4);
		iTween.MoveTo(RightDoor, hashtable2);
	}

	public virtual void CloseDoors()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("x", 0);
		hashtable.Add("easetype", "easeOutBounce");
		hashtable.Add("time", 5);
		iTween.MoveTo(LeftDoor, hashtable);
		Hashtable hashtable2 = new Hashtable();
		hashtable2.Add("x", 0);
		hashtable2.Add("easetype", "easeOutBounce");
		hashtable2.Add("time", 5);
		iTween.MoveTo(RightDoor, hashtable2);
	}

	public virtual void DoActivateTrigger()
	{
		if (PlayerPrefs.GetInt("SOUND") == 1 && EnableSound)
		{
			GongSound.audio.Play();
		}
	}
}
