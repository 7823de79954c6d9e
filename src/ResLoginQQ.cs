/*
 * On click, sets the exit-box flag, destroys the parent and unloads unused assets.
 */
using UnityEngine;

public class ResLoginQQ : MonoBehaviour {

	void OnClick ()
	{
		CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
		Destroy (this.gameObject.transform.parent.gameObject);
		Resources.UnloadUnusedAssets ();
	}
}
