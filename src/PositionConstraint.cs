/*
 * Keeps this object's world position tied to Parent's position plus Offset, axis by axis, and
 * recomputes it every LateUpdate while AlwaysUpdate is set. Once Parent is gone, the object
 * destroys or deactivates itself.
 */
using UnityEngine;

[System.Serializable]
public class PositionConstraint : MonoBehaviour {
	Transform DefTransform;
	public Vector3 Offset;
	public GameObject Parent;
	public bool AlwaysUpdate=true;
	public bool AllowX=true;
	public bool AllowY=true;
	public bool AllowZ=true;
	public bool DestroyOnUnparent=true;
	public bool HideOnUnparent=true;
	
	public void Start () {
		Init();
	}
	
	/// <summary>
	/// Each allowed axis becomes Parent's coordinate plus Offset, and each disallowed axis keeps
	/// its current value. Without Parent, the position is set to Offset only while the object still
	/// has a hierarchy parent.
	/// </summary>
	public void UpdatePos () {
		Vector3 pos;
		if (!Parent) {
			if (transform.parent) {
				pos = transform.position;
				pos.x = Offset.x;
				transform.position = pos;
				pos = transform.position;
				pos.y = Offset.y;
				transform.position = pos;
				pos = transform.position;
				pos.z = Offset.z;
				transform.position = pos;
			}
			return;
		}
		if (AllowX) {
			pos = transform.position;
			pos.x = Parent.transform.position.x + Offset.x;
			transform.position = pos;
		}
		if (AllowY) {
			pos = transform.position;
			pos.y = Parent.transform.position.y + Offset.y;
			transform.position = pos;
		}
		if (AllowZ) {
			pos = transform.position;
			pos.z = Parent.transform.position.z + Offset.z;
			transform.position = pos;
		}
	}
	
	public void Init () {
		if (!Parent) return;
		DefTransform = transform;
		// This runs only with Parent assigned. Detaching from the hierarchy means the world
		// position written by UpdatePos is not moved by any former parent.
		transform.parent = null;
		UpdatePos();
	}
	
	public void LateUpdate () {
		if (!AlwaysUpdate) return;
		UpdatePos();
		// When both flags are set, destroying takes precedence over hiding.
		if (!Parent && DestroyOnUnparent)
			Destroy(gameObject);
		else if (!Parent && HideOnUnparent)
			gameObject.SetActiveRecursively(false);
	}
}
