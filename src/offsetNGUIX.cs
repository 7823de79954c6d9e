/*
 * Records obj's starting local position and then runs offset once in Start and ten times every
 * frame. On a 768- or 1536-pixel-wide screen, offset shifts x by an amount proportional to the
 * object's starting x divided by 320. Otherwise it puts obj back at its recorded position.
 */
using UnityEngine;

public class offsetNGUIX : MonoBehaviour {

	public GameObject obj;
	public Vector3 vc3;
	private const int j = 0;
	public int increaseX;
	public int resultX;
	public float ratio;
	
	// Use this for initialization
	void Start () {
		vc3 = obj.transform.localPosition;
		ratio = (float)Screen.width/(float)Screen.height;
		offset();
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < 10; i++)
		{
			offset();
		}
	}
	
	void offset(){
		//***offsetX_4096*****
		if(Screen.width == 768 )
		{ 
			// At width 768 the factor is 384 - 337.92 = 46.08, so an object at x = 320 gets
			// increaseX = 46.
			increaseX = (int)Mathf.Round((Screen.width/2 - 337.92f) * (vc3.x /320));
			resultX = (int)Mathf.Round(vc3.x + increaseX);
			if(0f < obj.transform.localPosition.x){
            	obj.transform.localPosition = new Vector3(resultX, vc3.y, vc3.z);
        	}
			if(0f > obj.transform.localPosition.x){
            	obj.transform.localPosition = new Vector3(resultX, vc3.y, vc3.z);
        	}
			
			if(obj.transform.localPosition.x == 0){
            obj.transform.localPosition = new Vector3(0, vc3.y, vc3.z);
        	}
		}
		//***offsetX_8192***
		else if(Screen.width == 1536 )
		{
			// At width 1536 the factor is 768 - 341.12 = 426.88, so x = 160 gives round(213.44) =
			// 213 added to the starting x.
			increaseX = (int)Mathf.Round((Screen.width/2 - 341.12f) * (vc3.x /320));
			resultX = (int)Mathf.Round(vc3.x + increaseX);
			if(0f < obj.transform.localPosition.x){
            	obj.transform.localPosition = new Vector3(resultX, vc3.y, vc3.z);
        	}
			if(0f > obj.transform.localPosition.x){
            	obj.transform.localPosition = new Vector3(resultX, vc3.y, vc3.z);
        	}
			
			if(obj.transform.localPosition.x == 0){
            obj.transform.localPosition = new Vector3(0, vc3.y, vc3.z);
        	}
		}
		else
		{
			obj.transform.localPosition = new Vector3(vc3.x, vc3.y, vc3.z);
		}
	}
}
