using UnityEngine;

// a power-up that a tap uses once the ball rolls, as PowerUpBomb is: takes one from the owned count
// (the pref named as the class) and counts it in the player's stPowerUpsUsed
[System.Serializable]
public abstract class PowerUpTap : MonoBehaviour {
	
	bool isReady;
	bool effectDone;
	bool isTooLate;
	
	public void Rolling () {
		// Taps are ignored until one second after rolling starts.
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
			// Set first: GetMouseButton stays true every frame the button is held, so without this
			// one press would use several.
			effectDone = true;
			int currentPlayer = PlayerPrefs.GetInt("CurrentPlayer");
			int powerUpsUsed = PlayerPrefs.GetInt("User_"+currentPlayer+"stPowerUpsUsed");
			PlayerPrefs.SetInt("User_"+currentPlayer+"stPowerUpsUsed", powerUpsUsed + 1);
			int ballsLeft = PlayerPrefs.GetInt(GetType().Name);
			// Floors at zero: with none owned the count stays 0.
			PlayerPrefs.SetInt(GetType().Name, Mathf.Max(ballsLeft-1, 0));
			Use();
		}
	}
	
	public abstract void Use ();
}
