/*
 * Sets the assigned object's local scale to 512 by 512 once at start.
 */
using UnityEngine;

public class fixedDiagram : MonoBehaviour
{
  public GameObject go ;
    //---------------------------------
  void Start ()
  {
    go.transform.localScale = new Vector3(512f,512f,1f);
  }
   //--------------------------------
}
