/*
 * Sets the attached camera's orthographic size once at Start from
 * machineStyleDetective.scaleRatioX.
 */
using UnityEngine;

public class UIScale : MonoBehaviour
{
	private Camera mycamera;

	private void Start()
	{
		mycamera = gameObject.GetComponent<Camera>();
		suitScale();
	}

	private void suitScale()
	{
		mycamera.orthographicSize = machineStyleDetective.scaleRatioX;
	}
}
