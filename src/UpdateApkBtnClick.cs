/*
 * On click, opens the Android store listing through a market URI, then quits.
 */
using UnityEngine;

public class UpdateApkBtnClick : MonoBehaviour {

	void OnClick ()
	{
		Debug.Log("版本");
		Application.OpenURL("market://details?id=com.lorletix.boboventure");
		Application.Quit ();
	}

}
