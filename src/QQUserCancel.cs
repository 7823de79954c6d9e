/*
 * On click, sets LOGIN_QQ_FLAG to 2, destroys the parent object and unloads unused assets.
 */
using UnityEngine;

public class QQUserCancel : MonoBehaviour {

	void OnClick ()
	{
		CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
		ValueSetting.LOGIN_QQ_FLAG = 2;
		Destroy (this.gameObject.transform.parent.gameObject);
		Resources.UnloadUnusedAssets ();
	}
}
