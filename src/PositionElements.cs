/*
 * When ScaleToWidthOfScreen is set, logs the screen width, camera width, object width and camera
 * aspect ratio at start, then sets the object's local X scale to 1.
 */
using UnityEngine;

[System.Serializable]
public class PositionElements : MonoBehaviour {
	
	public bool ScaleToWidthOfScreen;
	public Camera renderCamera;
	
	public void Start () {
		if ( ScaleToWidthOfScreen ){
			Debug.Log("Screen width "+Screen.width);
			Debug.Log("Camera width "+renderCamera.pixelWidth);
			Debug.Log("Object width "+transform.localScale.x);
			Debug.Log("Aspect Ratio "+renderCamera.pixelWidth+" "+renderCamera.pixelHeight+" "+((float)renderCamera.pixelWidth/renderCamera.pixelHeight));
			Vector3 scale = transform.localScale;
			scale.x = 1;
			transform.localScale = scale;
		}
	}
}
