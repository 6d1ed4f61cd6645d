/*
 * Flickers this object's material color among RandomColors. Start launches a coroutine that, while
 * IsOn holds, starts an iTween tween toward a random pick and then waits a random time between
 * MinTime and MaxTime. StopFlicker clears IsOn, so the loop ends after its current wait.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FlickerColor : MonoBehaviour
{
	public string easeType;

	public Color[] RandomColors;

	public Color[] LinearColors;

	public float MinTime;

	public float MaxTime;

	public float MinDelay;

	public float MaxDelay;

	public string MaterialColor;

	public bool IsOn;

	public FlickerColor()
	{
		easeType = "easeInOutSine";
		MinTime = 0.1f;
		MaxTime = 0.25f;
		MinDelay = 0.1f;
		MaxDelay = 0.25f;
		MaterialColor = "_Color";
	}

	public virtual void StopFlicker()
	{
		IsOn = false;
	}

	public virtual IEnumerator StartFlicker()
	{
		IsOn = true;
		while (IsOn)
		{
			ColorFlicker();
			// The float overload of Range includes both ends, so with the defaults each wait lasts
			// from 0.1 to 0.25 s, drawn separately from the tween time.
			yield return new WaitForSeconds(UnityEngine.Random.Range(MinTime, MaxTime));
		}
	}

	public virtual void ColorFlicker()
	{
		// RandomColors needs at least one entry. When it is empty, Range(0, 0) returns 0 and the
		// index is out of range.
		Color color = RandomColors[UnityEngine.Random.Range(0, RandomColors.Length)];
		Hashtable hash = new Hashtable();
		hash.Add("color", color);
		hash.Add("includechildren", false);
		hash.Add("namedcolorvalue", MaterialColor);
		hash.Add("time", UnityEngine.Random.Range(MinTime, MaxTime));
		hash.Add("delay", UnityEngine.Random.Range(MinDelay, MaxDelay));
		hash.Add("easetype", easeType);
		iTween.ColorTo(gameObject, hash);
	}

	public virtual void Start()
	{
		StartCoroutine(StartFlicker());
	}
}
