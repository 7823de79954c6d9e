/*
 * Uploads a cropped screenshot to the signed-in Facebook account's photos. A click schedules
 * TimeOut for 8 seconds and starts a coroutine that captures the screen after rendering, shows a
 * waiting message and posts the PNG through FB.API. The callback cancels the pending TimeOut. Both
 * the callback and TimeOut remove the waiting box and show a result message, and TimeOut uses the
 * same message as a failed upload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook;

public class ShareUploadFB:MonoBehaviour
{
	
	string imagePath;
	Texture2D tex;
	GameObject mMesBox;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(FB.IsLoggedIn)
		{
			this.gameObject.SetActive(true);

		}
		else
		{
			this.gameObject.SetActive(false);
		}
		
	}
	
	
	void OnClick ()
	{
		FB_ShareAchievement();
	}
	
	public void FB_ShareAchievement ()
	{
		if(FB.IsLoggedIn)
		{
			Invoke("TimeOut",8);
			StartCoroutine(ShareAchievement());
		}
		else
		{
			Debuger.Log("尚未登入FB");
		}
		
	}
	
	IEnumerator ShareAchievement()
	{
		Debuger.Log("ShareAchievement");
		
		if(FB.IsLoggedIn)
		{
			// ReadPixels must run after the frame finishes rendering, so the capture waits for the
			// end of the frame.
			yield return new WaitForEndOfFrame();
			int Width=Screen.width;
			int Height=Screen.height;
			
			Debuger.Log("width : "+Width);
			Debuger.Log("height : "+Height);
			

			Debuger.Log("this.transform.parent.gameObject.name : "+this.transform.parent.gameObject.name);
			if(this.transform.parent.gameObject.name=="13Task_A")
			{
	
				// On a 1000x2000 screen this makes a 940x593 texture read from (42, 850), since
				// (int) truncates 60.1, 1407.6 and 150.
				tex=new Texture2D(Width-(int)(Width*0.0601f),
						 Height-(int)(Height*0.7038f),
						 TextureFormat.RGB24,false);
				
				tex.ReadPixels(new Rect((int)(Width*0.0426f),
						   (int)(Height*0.5f)-(int)(Height*0.075f),
						   Width-(int)(Width*0.0601f),
						   Height-(int)(Height*0.7038f)),0,0);
				tex.Apply();
			}
			else if(this.transform.parent.gameObject.name=="10Victory_A")
			{
	
				// Takes the full width and skips the bottom 12% of the screen, so a 2000-pixel
				// height reads 1760 rows starting at 240.
				tex=new Texture2D(Width,
						 Height-(int)(Height*0.12f),
						 TextureFormat.RGB24,false);
				
				tex.ReadPixels(new Rect(0,
						   (int)(Height*0.12f),
						   Width,
						   Height-(int)(Height*0.12f)),0,0);
				tex.Apply();
				
			}

			
			byte[] screenshot = tex.EncodeToPNG();			
			
			WWWForm wwwForm = new WWWForm();
			wwwForm.AddBinaryData("image",screenshot,"boboventure.png");
			

			GameObject box= Resources.Load ("MessagePrefab/30Message")as GameObject;
			mMesBox = Instantiate(box)as GameObject;
			mMesBox.transform.parent = GameObject.Find("UI Root (2D)").transform.Find("Camera/Anchor").gameObject.transform;
			mMesBox.transform.localScale = Vector3.one;
			mMesBox.transform.localPosition=new Vector3(0,0,0);
			mMesBox.GetComponent<UIPanel>().depth=100;
			mMesBox.transform.Find("L1").gameObject.GetComponentInChildren<UILabel>().text=FunctionExtension.GetStringMessage(44);
			
			// The waiting box stays up until ShareAchievement_Callback or TimeOut destroys it.
			FB.API("me/photos", HttpMethod.POST,ShareAchievement_Callback,wwwForm);
			
			
			
		}
		else
		{
			Debuger.Log("尚未登入FB");
		}
	}
	
	void ShareAchievement_Callback (FBResult result)
	{
		// Cancels the scheduled TimeOut so it cannot destroy a later box or show a second message.
		CancelInvoke();
		Destroy(mMesBox);
		
		MessageBox.HIDE_BUTTON=false;
		if(!string.IsNullOrEmpty(result.Error))
		{
			MessageBox.CreateMessageBox<int>(42,null);
			Debuger.Log("失敗"+result.Error);
		}
		else 
		{
			MessageBox.CreateMessageBox<int>(43,null);
			Debuger.Log("成功"+result.Text);
		}
	}
	

	
	
	void TimeOut()
	{
	
		CancelInvoke();
		Destroy(mMesBox);
		MessageBox.HIDE_BUTTON=false;
		MessageBox.CreateMessageBox<int>(42,null);
	}
	
}
