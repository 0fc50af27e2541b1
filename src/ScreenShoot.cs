/*
 * Pressing S saves a PNG named by local date and time, captured at scale times the screen
 * resolution.
 */
using System;
using UnityEngine;

public class ScreenShoot : MonoBehaviour 
{
    public int scale = 5;

   void Update() 
    {
	    if ( Input.GetKeyDown(KeyCode.S) ) 
	    {
            string fileName = "Screenshot__" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
		    ScreenCapture.CaptureScreenshot(fileName,scale);
	    }
    }
}
