/*
 * Captures the whole screen into mytexture at the end of the frame in which it is clicked, and sets
 * hasCaptureScreenShot; GetMyScreenShot shows the picture and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class GetScreenShots : MonoBehaviour
{
	public static bool hasCaptureScreenShot = false;
	public static Texture2D mytexture;

	void OnClick()
	{
		StartCoroutine(CaptureScreenShot());
	}

	IEnumerator CaptureScreenShot()
	{
		yield return new WaitForEndOfFrame();
		mytexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		mytexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		mytexture.Apply();
		hasCaptureScreenShot = true;
	}
}
