/*
 * Shows or hides this button at start from MessageBox.HIDE_BUTTON; on click it re-enables the
 * Escape quit box, destroys its parent box and unloads unused assets.
 */
using UnityEngine;

public class DeleteMessageBox : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
        if (MessageBox.HIDE_BUTTON)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }
	}

    void OnClick()
    {
        CheckAppPause.SHOW_EXIT_BOX_FLAG = true;
        Destroy(this.gameObject.transform.parent.gameObject);
        Resources.UnloadUnusedAssets();
    }
}
