/*
 * Tweens obj to (0,5,0) over 1.5 seconds on start.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class NewBehaviourScript : MonoBehaviour 
{
    public GameObject obj;
	void Start ()
    {
        HOTween.To(obj.transform, 1.5f, "position", new Vector3(0, 5, 0));
	}
	void Update () 
    {
	}

    void OnClick()
    {
        // On a click at the target, obj snaps to (0,-2,0) and tweens up again; otherwise
        // HOTween.Restart is called. Unity's Vector3 == allows a tiny tolerance, so the tween's
        // end position matches.
        if (obj.transform.position == new Vector3(0, 5, 0))
        {
            obj.transform.position = new Vector3(0, -2, 0);
            HOTween.To(obj.transform, 1.5f, "position", new Vector3(0, 5, 0));
        }
        else
        {
            HOTween.Restart();
        }
    }
}
