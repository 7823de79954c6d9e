/*
 * While an object tagged BoxObject stays in this trigger, it is parented to this object's parent,
 * so it moves along with it. On exit it goes back to the grandparent.
 */
using UnityEngine;

public class BoxAttach : MonoBehaviour
{
    Transform myTransform;
    Transform myParentObj;

    Transform otherTransform;
	void Start()
    {
        // Needs a parent at Start; if that parent is a root object, myParentObj is null and boxes
        // that leave go to the scene root.
        myTransform = this.transform.parent;

        myParentObj = myTransform.parent;
        Debug.Log("BoxAttach的父父層: " + myParentObj);
	}

    void OnTriggerStay(Collider other)
    {
        otherTransform = other.transform;
        if (otherTransform.tag == "BoxObject")
        {
            otherTransform.parent = myTransform;
        }
    }
    void OnTriggerExit(Collider other)
    {
        otherTransform = other.transform;
        if (otherTransform.tag == "BoxObject")
        {
            otherTransform.parent = myParentObj;
        }
    }
}
