/*
 * Scales the assigned UI object every frame so that its size follows the screen height against a
 * 960 pixel baseline.
 */
using UnityEngine;

public class ipadUIRatio : MonoBehaviour 
{
public GameObject UI;
private Vector3 v3 , vs; 

private float x1,y1,m1,n1 ;

public float tempX1, tempY1;
public static bool isIPad;
 
 private bool isTemp = true;
private  float ratiox , ratioy,scaleX = 1.6f, scaleY = 1.63f ,updateScale;
private int estimate = 1;
//-----------------------
void Awake()
{ 
  v3 = UI.transform.localPosition;
  vs = UI.transform.localScale;
}
//-----------------------
void  Start ()
{ 
  if (isTemp == true)
  {
    // isTemp is set true and not changed in this class, so Start always turns the inspector
    // offsets into fractions of the screen size.
    ratiox = (tempX1/Screen.width);
    ratioy = (tempY1/Screen.height);
  }
  else 
  {
    tempX1 = (ratiox *Screen.width);
    tempY1 = (ratioy * Screen.height);
  }
}
//-----------------------

void  Update ()
{
if (estimate >= (float)Screen.width/(float)Screen.height)
{
  // Example: a screen 1920 high gives a scale of 2 and one 480 high gives 0.5. Only this scale
  // reaches the transform; tempX1 and tempY1 are refreshed from the current position each frame.
  updateScale =  Screen.height/960f;
  x1 = ratiox * Screen.width;
  y1 =  ratioy * Screen.height;
}
else{
  updateScale =  Screen.height/960f;
  x1 = ratiox * Screen.width;
  y1 =  ratioy * Screen.height;
  }
  v3 = new Vector3 (x1,y1,v3.z);
  tempX1 = UI.transform.localPosition.x;
  tempY1 = UI.transform.localPosition.y;
//------------
  vs = new Vector3 (updateScale,updateScale,vs.z);
  UI.transform.localScale =  vs;
}
}
