/*
 * Downloads the text at DataLocation when the component starts and prints it.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class LevelDataLoader : MonoBehaviour
{
	private string[] Data;

	public string DataLocation;

	public IEnumerator Start()
	{
		WWW www = new WWW(DataLocation);
		yield return www;
		print(www.text);
	}
}
