using UnityEngine;
using System.Collections;

using Object = UnityEngine.Object;

[System.Serializable]
public class DragTransform : MonoBehaviour {

public Color mouseOverColor = Color.blue;	

//Drag on which axis
public bool xAxis =  true;
public bool yAxis = true;
public bool zAxis = true;

//Should color be changed during mouseover
public bool changeColor = true;

private Color originalColor;

void Start () {
	originalColor = renderer.sharedMaterial.color;
}

void OnMouseEnter () {
	if (changeColor) {
		renderer.material.color = mouseOverColor;
	}
}

void OnMouseExit () {
	if (changeColor) {
		renderer.material.color = originalColor;
	}
}

/// <summary>
/// Runs once per frame until the button is released.
/// </summary>
IEnumerator OnMouseDown () {
	Vector3 screenSpace = Camera.main.WorldToScreenPoint(transform.position);
	// The offset keeps the grabbed point under the cursor instead of snapping the pivot to it, and
	// screenSpace.z holds the depth constant while dragging.
	Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
	
	while (Input.GetMouseButton(0)){ 
		Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
		Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
		
		// Axes that are turned off keep their current position.
		if (xAxis) {
			//Set the x-axis to the new position
			var tempPosition = transform.position;
			tempPosition.x = curPosition.x;
			transform.position = tempPosition;
		}
		if (yAxis) {
			//Set the y-axis to the new position
			var tempPosition = transform.position;
			tempPosition.y = curPosition.y;
			transform.position = tempPosition;
		}
		if (zAxis) {
			//Set the z-axis to the new position
			var tempPosition = transform.position;
			tempPosition.z = curPosition.z;
			transform.position = tempPosition;
		}
		yield return null;
	}
}}
