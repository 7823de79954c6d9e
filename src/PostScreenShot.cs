/*
 * Captures an Inspector-set screen region as a PNG and posts it with the text field's message to
 * the user's Facebook photos. OnClick starts the capture coroutine, then half a second later hides
 * one panel and shows a button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;

//用來分享圖片
public class PostScreenShot : MonoBehaviour {

	//紀錄截圖位置
	public Rect rect;
	//文字欄位
	public UIInput uiinput;
	public GameObject button01;
	public GameObject Panel02;
	
	
	

	
	IEnumerator OnClick () {

		
		StartCoroutine(TakeScreenshot());  
		
		yield return new WaitForSeconds(.5f);  
		print("貼上");
		Panel02.SetActive(false);
		button01.SetActive(true);
		
		
		
	}  
	
	IEnumerator TakeScreenshot() {
		
		// ReadPixels reads the current frame buffer, so it must wait until this frame has finished
		// rendering.
		yield return new WaitForEndOfFrame();
		//調整截圖的長和寬，以便截圖後面部的按鈕部份也能夠上傳到facebook.程式裡640是player settings的分辨率(iphone4之前機型)
		int width = (int)(rect.width / 640 * Screen.width);
		// rect uses 640x960 reference units; rect.height 480 on a 1920-high screen gives 960
		// pixels.
		int height = (int)(rect.height / 960 * Screen.height);
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		Debug.Log("rect.x" +rect.x+ "width" +width+ "height" +height+ "screen.width" +Screen.width+ "screen.height"+Screen.height);
		//調整截圖的長和寬，以便截圖後面部的按鈕部份也能夠上傳到facebook
		tex.ReadPixels(new Rect((int)(rect.x / 640 * Screen.width), (int)(rect.y / 960 * Screen.height), width, height), 0, 0);
		
		tex.Apply();
		
		byte[] screenshot = tex.EncodeToPNG();
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "gameScreen.png");
		//將文字欄位的文字利用UIInput送到FB
		wwwForm.AddField("message", uiinput.text);
		//上傳到使用者自己FB的相本裡
		FB.API("me/photos", Facebook.HttpMethod.POST, this.Callback, wwwForm);
	}
	
	/// <summary>
	/// The result is only logged as done; it is not inspected.
	/// </summary>
	void Callback(FBResult result) {
		
		Debug.Log("發佈分享截圖完成");
	}
}
