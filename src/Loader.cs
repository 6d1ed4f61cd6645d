/*
 * Starts one download coroutine from Update, then logs its progress every frame. InitLoad logs url
 * but requests a fixed file under Application.dataPath/AssetBundles, then logs either the error or
 * the assetBundle.
 */
using System;
using System.Collections;
using UnityEngine;


[Serializable]
public class Loader : MonoBehaviour
{
	public WWW download;

	public string url;

	public int Version;

	public AssetBundle LoadedAssetBundle;

	public Loader()
	{
		url = string.Empty;
		Version = 1;
	}

	public IEnumerator InitLoad()
	{
		Debug.Log("Downloading bundle :" + url);
		download = new WWW("file://" + Application.dataPath + "/AssetBundles/Logo_Ball.png");
		print("file://" + Application.dataPath + "/AssetBundles/Logo_Ball.png");
		yield return download;
		if (download.error != null)
		{
			Debug.Log(download.error);
		}
		else
		{
			print(download.assetBundle);
		}
	}

	public virtual void Update()
	{
		// InitLoad assigns download before its first yield, so the coroutine starts only once.
		if (LoadedAssetBundle == null && download == null)
		{
			StartCoroutine(InitLoad());
		}
		else
		{
			Debug.Log(" Download status : " + (download.progress * 100) + "%");
		}
	}
}
