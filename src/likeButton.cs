/*
 * Opens the like plugin page in the system browser on click, passing the plugin's layout options
 * as query parameters.
 */
using UnityEngine;

public class likeButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void OnClick()
	{
		Application.OpenURL("http://www.facebook.com/plugins/like.php?href=" +
			"https%3A%2F%2Fdevelopers.facebook.com%2Fdocs%2Fplugins%2F&" +
			"width&layout=standard&action=like&show_faces=true&share=true&" +
			"height=80&appId=YOUR_APP_ID");
	}
}
