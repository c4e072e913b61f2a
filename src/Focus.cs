/*
 * Covers the screen below its top 100 pixels with a transparent IMGUI button; a tap made while no
 * popup is showing triggers one autofocus and then returns the camera to continuous autofocus.
 */
using UnityEngine;
using System.Collections;

public class Focus : MonoBehaviour {
    public Texture focus_texture;

    Rect focus_rect;

	// Use this for initialization
	void Start () {
        StartCoroutine(focus());
        focus_rect = new Rect(0, 100, Screen.width, Screen.height - 100);
    }

	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        GUI.depth = 2;
        GUI.backgroundColor = Color.clear;

        // The button is evaluated before the popup check, so the tap is consumed even while a
        // popup is showing.
        if (GUI.Button(focus_rect, focus_texture) && !Util.showingPopup)
        {
            try
            {
                Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
            }
            catch  (System.Exception)
            {

            }
   

            // Each focus call has its own try block, so a failure in the trigger mode still lets
            // continuous mode be restored.
            try
            {
                Vuforia.CameraDevice.Instance.SetFocusMode(Vuforia.CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
            }
            catch (System.Exception)
            {

            }
        }
    }

    public static IEnumerator focus()
    {
        yield return new WaitForEndOfFrame();
    }
}
