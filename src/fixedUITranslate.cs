/*
 * Moves this object once at start by multiplying its local position by
 * machineStyleDetective.scaleRatioX, with extra Y stretch and damping on styles 2 and 3.
 */
using UnityEngine;

public class fixedUITranslate : MonoBehaviour 
{
  private Vector3 vc;
  private float fixipadmini = 0.87f;
  private float fixipad =0.9f;
    //==================================

  void  Start ()
  {
    vc = gameObject.transform.localPosition;
    if (machineStyleDetective.myResolutionStyle ==2)
    {
      // The whole vector, z included, is scaled. Example: style 2, position (100,200,0) and ratio
      // 1.18 give (100,230,0) times 1.0266, about (102.7,236.1,0).
      gameObject.transform.localPosition = new Vector3 (vc.x,vc.y *1.15f,vc.z) *machineStyleDetective.scaleRatioX * fixipadmini;
    }
    else if (machineStyleDetective.myResolutionStyle ==3)
    {
      gameObject.transform.localPosition = new Vector3 (vc.x,vc.y*1.3f,vc.z) *machineStyleDetective.scaleRatioX *fixipad;
    }
    else 
    {
      gameObject.transform.localPosition = new Vector3(vc.x,vc.y,vc.z)*machineStyleDetective.scaleRatioX;
    }
  }
}
