#pragma warning disable 168
#pragma warning disable 219
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using UnityBuiltins = UnityScript.Lang.UnityBuiltins;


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
