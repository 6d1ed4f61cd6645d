using UnityEngine;

[System.Serializable]
public class PowerUpSteer : MonoBehaviour {
	
	bool isReady;
	bool effectDone;
	bool isTooLate;
	public float EnlargeScale = 2;
	
	public void Start () {
		Debug.Log("PowerUp Enlarge Attached");
	}
	
	public void Rolling () {
		Invoke("PowerUpReady", 1);
	}
	
	public void PowerUpReady () {
		isReady = true;
	}
	
	public void TooLate () {
		isTooLate = true;
	}
	
	public void Gutterball () {
		TooLate();
	}
	
	public void Update () {
		if (!isReady || effectDone || isTooLate)
			return;
		
		if (Input.GetMouseButton(0)) {
			effectDone = true;
			Enlarge();
		}
	}
	
	public void Enlarge () {
		int currentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
		int powusesUsed = PlayerPrefs.GetInt("User_"+currentPlayer+"stPowerUpsUsed");
		PlayerPrefs.SetInt("User_"+currentPlayer+"stPowerUpsUsed", powusesUsed + 1);
		int ballsLeft = PlayerPrefs.GetInt("PowerUpSteer");
		PlayerPrefs.SetInt("PowerUpSteer", Mathf.Max(ballsLeft-1, 0));
		
		iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale * EnlargeScale, "time", .5f));
		gameObject.BroadcastMessage("ScaleParticles", EnlargeScale, SendMessageOptions.DontRequireReceiver);
	}
}
