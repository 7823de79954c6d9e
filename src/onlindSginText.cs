/*
 * Gathers the child labels and waits 0.2 seconds. It then colours the label named "L3" white when
 * its text is one of three "Venturing" spellings, and grey otherwise.
 */
using UnityEngine;
using System.Collections;

public class onlindSginText : MonoBehaviour {

	public UILabel[] uilabel = new UILabel[3];
	
	IEnumerator Start () {
        uilabel = GetComponentsInChildren<UILabel>();
		// The check reads the label text as it stands 0.2 seconds after start, not at the first
		// frame.
		yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < uilabel.Length; i++)
        {
            if (uilabel[i].name == "L3")
            {
                Debuger.Log("uilabel.text 文字是: " + uilabel[i].text);
                if (uilabel[i].text == "冒險中" || uilabel[i].text == "冒险中" || uilabel[i].text == "Venturing")
                {
                    uilabel[i].color = Color.white;
                }
                else
                {
                    uilabel[i].color = Color.grey;
                }
            }
        }
	}
}
