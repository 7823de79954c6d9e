/*
 * On every physics step, shifts the material's main texture offset by SpeedX and SpeedY units per
 * second, both defaulting to 0.5.
 */
using UnityEngine;

[System.Serializable]
public class TextureScroller : MonoBehaviour
{
	public float SpeedX;
	public float SpeedY;

	public TextureScroller()
	{
		SpeedX = 0.5f;
		SpeedY = 0.5f;
	}

	public void FixedUpdate()
	{
		renderer.material.mainTextureOffset += new Vector2(Time.deltaTime * SpeedX, Time.deltaTime * SpeedY);
	}
}
