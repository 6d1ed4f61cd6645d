/*
 * Reacts to game messages by disabling the CameraMouseScreen on the same object. ResetPlayer does
 * this at once, while Hold, BallSelect and Throw do it 0.25 seconds later through an Invoke of
 * TurnOffMouseEffect. InitGame looks up the LevelController object.
 */
using System;
using UnityEngine;

[Serializable]
public class Camera_UI : MonoBehaviour
{
	private LevelController LevelControl;

	public virtual void InitGame()
	{
		LevelControl = (LevelController)GameObject.Find("LevelController").GetComponent(typeof(LevelController));
	}

	public virtual void ResetPlayer()
	{
		CameraMouseScreen cameraMouseScreen = gameObject.GetComponent("CameraMouseScreen") as CameraMouseScreen;
		cameraMouseScreen.enabled = false;
	}

	public virtual void Hold()
	{
		// The markers stay enabled for 0.25 s after the action. Invoke finds the method by name,
		// so renaming TurnOffMouseEffect breaks these calls.
		Invoke("TurnOffMouseEffect", 0.25f);
	}

	public virtual void BallSelect()
	{
		Invoke("TurnOffMouseEffect", 0.25f);
	}

	public virtual void Throw()
	{
		Invoke("TurnOffMouseEffect", 0.25f);
	}

	public virtual void TurnOffMouseEffect()
	{
		CameraMouseScreen cameraMouseScreen = gameObject.GetComponent("CameraMouseScreen") as CameraMouseScreen;
		cameraMouseScreen.enabled = false;
	}
}
