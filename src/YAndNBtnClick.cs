/*
 * Click handler keyed on its GameObject name: both paths set SHOW_EXIT_BOX_FLAG, and B1 also quits
 * the application.
 */
using UnityEngine;

public class YAndNBtnClick : MonoBehaviour {	
	
	void OnClick() {
		string btnName = gameObject.name;
		Debuger.Log ("btnName: " + btnName);
		if (btnName == "B1") {
			Debuger.Log ("EXIT");
			CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
			Application.Quit ();
		} else {
			CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
		}
	}
}
