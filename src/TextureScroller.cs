using UnityEngine;

[System.Serializable]
public partial class TextureScroller : MonoBehaviour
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
		float num = UnityEngine.Time.deltaTime * SpeedX;
		float num2 = UnityEngine.Time.deltaTime * SpeedY;
		renderer.material.mainTextureOffset = (renderer.material.mainTextureOffset + new Vector2(num, num2));
	}

	public void Main()
	{
	}
}
