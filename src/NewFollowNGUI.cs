/*
 * Each frame moves the first UIPanel found so it tracks the Player-tagged object. The player's
 * world position becomes screen pixels, shifted so the screen centre is zero, then scaled by
 * machineStyleDetective ratios.
 */
using UnityEngine;

public class NewFollowNGUI : MonoBehaviour {
	//攝影機的的NGUI 座標的位置
	private Vector3 screenPos;
	private Camera myCamera;
	private GameObject PlayModule;
	private UIPanel uipanel;
	private Transform instance;
	private float x;
	private float y;
	void  Awake (){
		myCamera = GameObject.Find("Main Camera").GetComponent< Camera>();
		PlayModule = GameObject.FindWithTag("Player");
		if(instance==null){
			uipanel = FindObjectOfType(typeof(UIPanel)) as UIPanel;
		}
	}
	void Start() {
		screenPos = myCamera.WorldToScreenPoint(PlayModule.transform.position);
    }
	void  Update (){
		// The panel search repeats every frame until Panel_path2(Clone) is found at the scene
		// root.
		if(instance==null){
			uipanel = FindObjectOfType(typeof(UIPanel)) as UIPanel;
		}
		instance = uipanel.gameObject.transform.Find("/Panel_path2(Clone)");
		screenPos = myCamera.WorldToScreenPoint(PlayModule.transform.position);
		x = screenPos.x - Screen.width/2;
		y = screenPos.y - Screen.height/2;
		
		suits();
	}
	void suits(){
		uipanel.transform.localPosition = new Vector3(x*machineStyleDetective.scaleRatioX ,y*machineStyleDetective.scaleRatioY,0);
	}
}
