/*
 * Lets the player drag this object with the left mouse button: a press whose ray hits the object's
 * collider starts following, and releasing the button stops it. While following, the pointer is
 * projected to a point DefaultDist in front of the main camera. Each unrestricted axis of the
 * object's position is then set to that point, optionally clamped.
 */
using UnityEngine;
using System;

[Serializable]
public class FollowMouse : MonoBehaviour {

	public float DefaultDist;

	public bool RestrictX;
	public bool RestrictY;
	public bool RestrictZ;
	public bool EnableOnMouseClick = false;
	public bool Follow = true;

	public bool UserXRange = false;
	public Vector2 XRange = new Vector2(0, 0);
	public bool UserYRange = false;
	public Vector2 YRange = new Vector2(0, 0);
	public bool UserZRange = false;
	public Vector2 ZRange = new Vector2(0, 0);

	private RaycastHit mouseHit;

	public virtual void Awake() {
		// Unless EnableOnMouseClick is set, Follow starts true, so a button already held on the
		// first frame moves the object at once; the first frame without the button clears Follow.
		if(EnableOnMouseClick) Follow = false;
	}
	
	public virtual void LateUpdate() {

		if(Camera.main == null) return;
		
		if(Follow){
			if(!Input.GetMouseButton(0)) Follow = false;
			else{
				Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, DefaultDist));
				
				if(!RestrictX){
					if(UserXRange) {
						// A range vector holds the minimum in x and the maximum in y. With XRange
						// (-2, 2), a pointer at x 3.5 puts the object at x 2.
						float ranZ = Mathf.Clamp(worldPosition.x, XRange.x, XRange.y);
						Vector3 m_pos = transform.position;
						
						m_pos.x = ranZ;
						transform.position = m_pos;
					}
					else {
						float ranZ = worldPosition.x;
						Vector3 m_pos = transform.position;
						
						m_pos.x = ranZ;
						transform.position = m_pos;
					}
				}
				
				if(!RestrictY){
					if(UserYRange) {
						float ranZ = Mathf.Clamp(worldPosition.y, YRange.x, YRange.y);
						Vector3 m_pos = transform.position;
						
						m_pos.y = ranZ;
						transform.position = m_pos;
					}
					else {
						float ranZ = worldPosition.y;
						Vector3 m_pos = transform.position;
						
						m_pos.y = ranZ;
						transform.position = m_pos;
					}
				}
				
				if(!RestrictZ) {
					if(UserZRange) {
						float ranZ = Mathf.Clamp(worldPosition.z, ZRange.x, ZRange.y);
						Vector3 m_pos = transform.position;
						
						m_pos.z = ranZ;
						transform.position = m_pos;
					}
					else {
					float ranZ = worldPosition.z;
						Vector3 m_pos = transform.position;
						
						m_pos.z = ranZ;
						transform.position = m_pos;
					}
				}
			}
		}
		else{
			if(Input.GetMouseButton(0) && gameObject.collider){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				// The ray reaches the camera's far clip plane, and only a hit on this object's own
				// collider starts following.
				if(gameObject.collider.Raycast(ray, out mouseHit, Camera.main.farClipPlane)) Follow = true;
			}
			else Follow = false;
		}
    }
}
