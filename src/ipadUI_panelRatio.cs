/*
 * Holds a UI panel at a fixed local position and sets its scale every frame from the resolution
 * style in machineStyleDetective. Setting isMove releases the position but not the scale.
 */
using UnityEngine;

public class ipadUI_panelRatio : MonoBehaviour
{
public  const float myTest = 1.1f ,myiphone4 = 1f, myipadmini = 0.8f,myipad =0.9f;
//============================-----

public UIPanel UI;
private Transform uiTransform;
private Vector3 v3 ;
/// <summary>
/// Screen aspect ratio, width over height, stored in Start; 720 by 1280 gives 0.5625.
/// </summary>
public static float scale;
private float ResetPosition ;
//==========================
private Vector3 vs;
private int offsety;
//============================
private float  x1,y1,rescale;
public bool isMove;
//============================

void Awake()
{
 
}

//----------------------
void Start ()
{
    uiTransform = UI.transform;
    v3 = uiTransform.localPosition;
    vs = uiTransform.localScale;
    scale = (float) Screen.width/(float)Screen.height;
    //--------------------------
    x1 = ResetPosition * Screen.width ;
    y1 = ResetPosition * Screen.height ;
    v3 = new Vector3(x1,y1,v3.z);
    rePositionUI();
}
//----------------------
//=====執行時垂直向上平移值
void Update ()
{ 
  rePositionUI();
  if (isMove == false)
  {
    uiTransform.localPosition = v3;
  }
}
//----------------------

void rePositionUI()
{
  // Style 0 gets 1.1, style 2 gets 0.8, style 3 gets 0.9, and style 1 or any other style gets 1;
  // the z scale is kept.
  if ( machineStyleDetective.myResolutionStyle == 0)
  {
    vs = new Vector3(myTest,myTest,vs.z);

  }
  else if (machineStyleDetective.myResolutionStyle == 1)
  {
    vs = new Vector3(1f,1f,vs.z);

  }
  else if (machineStyleDetective.myResolutionStyle ==2)
  {  
    vs = new Vector3(myipadmini,myipadmini,vs.z);
  }
  else if (machineStyleDetective.myResolutionStyle ==3)
  {  
    vs = new Vector3(myipad,myipad,vs.z);

  }
  //---------------------
  else {
    vs = new Vector3(1f,1f,vs.z);
  }
  uiTransform.localScale = vs;
  
}
//--------------------------
//------------------------------


}
