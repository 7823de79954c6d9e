/*
 * Pins the assigned panel at its parent's origin by resetting its local position at start and
 * again every frame, which undoes any other movement.
 */
using UnityEngine;

public class fixTemcote : MonoBehaviour
{
  public GameObject panel_TemCote;
//===============================------

  void  Start ()
  {
    panel_TemCote.transform.localPosition = new Vector3(0f,0f,0f);
  }
  
    //=================------
  void  Update ()
  {
    for (int i = 0; i < 4 ;i++ )
    {
      panel_TemCote.transform.localPosition = new Vector3(0f,0f,0f);
    }
  }
}
