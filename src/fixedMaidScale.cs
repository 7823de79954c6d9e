/*
 * Sets the assigned object's local scale uniformly to 624 once at start.
 */
using UnityEngine;

public class fixedMaidScale : MonoBehaviour 
{
    public GameObject maid ;
    //--------------------------------
    void Start()
    {
      maid.transform.localScale = new Vector3(624f,624f,624f);
    }
    //---------------------------------
}
