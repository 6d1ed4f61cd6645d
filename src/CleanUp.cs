/*
 * Frees unused assets and runs garbage collection. If an interstitial ad is loaded, it shows the
 * ad and waits 10 seconds. It then loads the Main_Menu scene asynchronously.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CleanUp : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
		if (AdBinding.isInterstitalLoaded())
		{
			AdBinding.showInterstitial();
			Debug.Log("Showing interstitial...");
			yield return new WaitForSeconds(10);
		}
		AsyncOperation asyncOperation = Application.LoadLevelAsync("Main_Menu");
		yield return asyncOperation;
	}
}
