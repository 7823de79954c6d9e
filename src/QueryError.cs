/*
 * Sets RUN_FRIST_LOGIN, as MyQQData.Start does without a stored QQ_USER_ID, and destroys the
 * parent.
 */
using UnityEngine;

public class QueryError : MonoBehaviour {

	void OnClick ()
	{
		CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
		MyQQData.RUN_FRIST_LOGIN = true;
		Destroy (this.gameObject.transform.parent.gameObject);
		Resources.UnloadUnusedAssets ();
	}
}
