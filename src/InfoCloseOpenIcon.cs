/*
 * On click, turns the sibling named "V" half a turn about Z, so each click toggles it.
 */
using UnityEngine;

public class InfoCloseOpenIcon : MonoBehaviour 
{
	void OnClick () 
	{
		transform.parent.transform.Find( "V" ).gameObject.transform.Rotate(0, 0, 180);
	}
}
