/*
 * Turns this object after movement each frame so it faces the main camera.
 */
using System;

[Serializable]
public class Billboard : UnityEngine.MonoBehaviour
{
	public virtual void LateUpdate()
	{
		transform.LookAt(UnityEngine.Camera.main.gameObject.transform.position);
	}
}
