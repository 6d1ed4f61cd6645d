/*
 * Places marker objects under the mouse pointer for this object's camera. Start clones each
 * assigned prefab with its renderer turned off. Update then moves the follow marker every frame,
 * the move marker when the pointer moved, the down marker while the left button is held, and the
 * up marker while it is not. When a marker's condition fails, its active state falls back to
 * LeaveActive. With the default of true, markers stay visible at their last spot.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraMouseScreen : MonoBehaviour
{
	public GameObject OnMouseDownRef;

	public GameObject OnMouseMoveRef;

	public GameObject OnMouseUpRef;

	public GameObject OnMouseFollowRef;

	public bool LeaveActive;

	public GameObject OnMouseDownObj;

	public GameObject OnMouseMoveObj;

	public GameObject OnMouseUpObj;

	public GameObject OnMouseFollowObj;

	private Vector2 lastMousePosition;

	private bool mouseClicked;

	private bool mouseReleased;

	public CameraMouseScreen()
	{
		LeaveActive = true;
	}

	public virtual void Start()
	{
		lastMousePosition = Input.mousePosition;
		if (OnMouseDownRef)
		{
			OnMouseDownObj = Instantiate(OnMouseDownRef, transform.position, transform.rotation) as GameObject;
			OnMouseDownObj.renderer.enabled = false;
		}
		if (OnMouseFollowRef)
		{
			OnMouseFollowObj = Instantiate(OnMouseFollowRef, transform.position, transform.rotation) as GameObject;
			OnMouseFollowObj.renderer.enabled = false;
		}
		if (OnMouseUpRef)
		{
			OnMouseUpObj = Instantiate(OnMouseUpRef, transform.position, transform.rotation) as GameObject;
			OnMouseUpObj.renderer.enabled = false;
		}
		if (OnMouseMoveRef)
		{
			OnMouseMoveObj = Instantiate(OnMouseMoveRef, transform.position, transform.rotation) as GameObject;
			OnMouseMoveObj.renderer.enabled = false;
		}
	}

	public virtual void Update()
	{
		// The ray starts on the near plane, and GetPoint advances another nearClipPlane along it,
		// so markers sit just past the near plane.
		Vector3 position = camera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, camera.nearClipPlane)).GetPoint(camera.nearClipPlane);
		if (OnMouseFollowObj)
		{
			OnMouseFollowObj.transform.position = position;
			OnMouseFollowObj.active = LeaveActive;
		}
		if (OnMouseMoveObj)
		{
			// The Vector2 is widened with a z of 0 for this comparison. It is refreshed at the end
			// of Update, so this detects movement since the previous frame.
			if (Input.mousePosition != (Vector3)lastMousePosition)
			{
				OnMouseMoveObj.transform.position = position;
				OnMouseMoveObj.active = true;
			}
			else
			{
				OnMouseMoveObj.active = LeaveActive;
			}
		}
		if (OnMouseDownObj)
		{
			if (Input.GetMouseButton(0))
			{
				OnMouseDownObj.transform.position = position;
				OnMouseDownObj.active = true;
			}
			else
			{
				OnMouseDownObj.active = LeaveActive;
			}
		}
		if (OnMouseUpObj)
		{
			if (!Input.GetMouseButton(0))
			{
				OnMouseUpObj.transform.position = position;
				OnMouseUpObj.active = true;
			}
			else
			{
				OnMouseUpObj.active = LeaveActive;
			}
		}
		lastMousePosition = Input.mousePosition;
	}
}
