/*
 * Scrolls two texture slots of one material at constant rates, adding rate times frame time to
 * each offset every frame.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public Vector2 uvAnimationSecRate = new Vector2( -1.0f, 0.0f );
	public string DiffuseName = "_MainTex";
	public string normapName = "_Detail";
	
	Vector2 uvOffset01 = Vector2.zero;
	Vector2 uvOffset02 = Vector2.zero;
	
	void LateUpdate() {
		
		uvOffset01 += (uvAnimationRate * Time.deltaTime);
		uvOffset02 += (uvAnimationSecRate * Time.deltaTime);
	
		// Offsets keep growing while the renderer is disabled, so scrolling resumes where
		// continuous motion would be.
		if (renderer.enabled) {
		renderer.materials[materialIndex].SetTextureOffset(DiffuseName, uvOffset01);
		renderer.materials[materialIndex].SetTextureOffset(normapName, uvOffset02);
		}
	}
}
