/*
 * Sets the attached camera's orthographic size once at Start from AndoridDetective.scaleRatio.
 */
using UnityEngine;

public class UIScaleForAndroid : MonoBehaviour
{
	private Camera mycamera;

	private void Start()
	{
		mycamera = gameObject.GetComponent<Camera>();
		suitScaleMethod();
	}

	private void suitScaleMethod()
	{
		mycamera.orthographicSize = AndoridDetective.scaleRatio;
	}
}
