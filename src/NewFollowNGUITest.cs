/*
 * Keeps a UI panel over the player by projecting the player's position to screen pixels each
 * frame. That position is offset from the screen centre, scaled by machineStyleDetective ratios
 * and set as the panel's local position. Start caches transforms found in Awake, so the camera,
 * the player and the panel must all exist.
 */
using UnityEngine;

public class NewFollowNGUITest : MonoBehaviour {
	Camera myCamera;
	private GameObject PlayModule;
	private Transform playModuleTransform;
	
	Vector3 screenPos;
	
	private GameObject uipanel;
	private Transform uipanelTransform;
	
	float x;
	float y;
	private Transform instance;

    void Awake()
    {
        myCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        PlayModule = GameObject.FindWithTag("Player");
        if (instance == null)
        {
            uipanel = GameObject.FindWithTag("ControlPanel");
        }
    }
    
    void Start ()
 	{
        playModuleTransform = PlayModule.transform;
		screenPos = myCamera.WorldToScreenPoint(playModuleTransform.position);
        uipanelTransform = uipanel.transform;
	}
	
	void Update () 
 	{
        uipanel = GameObject.FindWithTag("ControlPanel");
		screenPos = myCamera.WorldToScreenPoint(playModuleTransform.position);
		// Example: on a 1280x720 screen, a player at pixel (800, 400) gives x = 160 and y = 40;
		// for an odd width the integer division drops the half pixel.
		x = screenPos.x - Screen.width/2;
		y = screenPos.y - Screen.height/2;
		suits();
	}

    void suits()
    {
        uipanelTransform.localPosition = new Vector3(x * machineStyleDetective.scaleRatioX, y * machineStyleDetective.scaleRatioY, 0);
       
    }
}
