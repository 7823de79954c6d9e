/*
 * Appends "  ver:" and the stored APK_VERSION preference to the first child label's text.
 */
using UnityEngine;

public class ShowVersion : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		string e_version =PlayerPrefs.GetString("APK_VERSION");
		this.GetComponentInChildren<UILabel>().text=this.GetComponentInChildren<UILabel>().text+"  ver:"+e_version;

		
	
	}
	

}
