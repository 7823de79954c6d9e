/*
 * On click, destroys the parent object, taking this button down with it.
 */
using UnityEngine;

//----關閉點數玩法介紹----
public class InfoBtnClick : MonoBehaviour {

	void OnClick () 
	{
		Destroy(transform.parent.gameObject);
	}
}
