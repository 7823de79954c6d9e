/*
 * Keeps uipanel at a fixed fraction of the screen every frame. With isTemp, Start turns the
 * tempX1/tempY1 pixel values into fractions; otherwise it does the reverse. Example: 400 on an
 * 800-wide screen gives 0.5, which is 640 on a 1280-wide screen.
 */
using UnityEngine;

public class UIRatio : MonoBehaviour
{
	public UIPanel uipanel;

	public float tempX1;

	public float tempY1;

	private float x1;

	private float y1;

	public float ratiox;

	public float ratioy;

	public bool isTemp = true;

	private void Start()
	{
		if (isTemp)
		{
			ratiox = tempX1 / Screen.width;
			ratioy = tempY1 / Screen.height;
		}
		else
		{
			tempX1 = ratiox * Screen.width;
			tempY1 = ratioy * Screen.height;
		}
	}

	private void Update()
	{
		x1 = ratiox * Screen.width;
		y1 = ratioy * Screen.height;
		uipanel.transform.localPosition = new Vector3(x1, y1, 0f);
	}
}
