/*
 * Fades the object's alpha to a random value between MinRandom and MaxRandom, with random duration
 * and delay. Each fade's completion calls Flicker again, so the loop that Start begins never
 * stops.
 */
using UnityEngine;

using Object = UnityEngine.Object;

[System.Serializable]
public class AlphaFlicker : MonoBehaviour {

public string easeType = "easeInOutSine";
public float MinRandom = 0.0f;
public float MaxRandom = 1.0f;
public float MinTime = 0.1f;
public float MaxTime = 0.25f;
public float MinDelay = 0.1f;
public float MaxDelay = 0.25f;

public void Flicker () {

	float randVal = MinRandom;
	
	if (MinRandom != MaxRandom) randVal = Random.Range(MinRandom,MaxRandom);

	iTween.FadeTo(gameObject, iTween.Hash("alpha", randVal, "time", Random.Range(MinTime,MaxTime), "delay", Random.Range(MinDelay,MaxDelay), "easetype", easeType, "oncomplete", "Flicker", "oncompletetarget",gameObject));
}

public void Start() {

	Flicker();
}

}
