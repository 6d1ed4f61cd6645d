/*
 * When used, this power-up grows the ball by EnlargeScale over half a second and tells its
 * children to scale their particles.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpSteer : PowerUpTap {
	
	public float EnlargeScale = 2;
	
	public void Start () {
		Debug.Log("PowerUp Enlarge Attached");
	}
	
	public override void Use () {
		iTween.ScaleTo(gameObject, iTween.Hash("scale", transform.localScale * EnlargeScale, "time", .5f));
		gameObject.BroadcastMessage("ScaleParticles", EnlargeScale, SendMessageOptions.DontRequireReceiver);
	}
}
