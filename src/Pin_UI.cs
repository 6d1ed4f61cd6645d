/*
 * Re-renders a close-up camera found by name, either every frame when RealTime is set or one
 * second after fullscreen mode changes, and can toggle this object's renderer. InitGame must run
 * first so the camera is found.
 */
using System;
using UnityEngine;

[Serializable]
public class Pin_UI : MonoBehaviour
{
    private Vector3 DefaultPosition;

    private GameObject PinCamera;

    public virtual void InitGame()
    {
        PinCamera = GameObject.Find("Pin_CloseUpCam");
    }

    public bool RealTime;

    private bool fullScreenChanged;

    public virtual void ToggleMe()
    {
        if (GetComponent<Renderer>().enabled) this.GetComponent<Renderer>().enabled = false; else GetComponent<Renderer>().enabled = true;
    }

    public virtual void LateUpdate()
    {
        if (RealTime) PinCamera.GetComponent<Camera>().Render();
        // The last seen mode is stored, so one delayed render is scheduled per switch.
        if (fullScreenChanged != Screen.fullScreen)
        {
            Invoke("PositionOnScreen", 1f);
            fullScreenChanged = Screen.fullScreen;
        }
    }

    public virtual void PositionOnScreen()
    {
        PinCamera.GetComponent<Camera>().Render();
    }

    public virtual void Main()
    {
    }
}
