/*
 * Posts a "test" notification through NotificationsManager 0.1 seconds after start and again on
 * each button press.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class testPost : MonoBehaviour 
{
    Dictionary<int, string> mydic = new Dictionary<int, string>();
	// Use this for initialization
	IEnumerator Start ()
    {
        yield return new WaitForSeconds(0.1f);
        NotificationsManager.Instance.PostNotification(this, "test");
        
        print("post");

        // Remove on a key that is not present returns false without throwing.
        mydic.Remove(1);
        mydic.Add(1, "A");
        mydic.Add(2, "B");
        mydic.Remove(1);
        mydic.Add(1, "C");
        mydic.Add(2, "K");
        if (mydic.ContainsKey(1))
        {
            print("mydic 2 = " + mydic[2]);
        }
    }

    void OnGUI()
    {
        // Each press posts the same notification from this component as the Start call does.
        if(GUILayout.Button("post"))
        {
            NotificationsManager.Instance.PostNotification(this, "test");
            print("post2");
        }
    }
}
