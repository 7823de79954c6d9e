/*
 * Sets the static isCollisionPlayer flag when an object named PlayModule(Clone) hits this
 * collider; nothing in this class resets it.
 */
using UnityEngine;

public class CarHelper : MonoBehaviour {
    //判定是否有主角撞到
    public static bool isCollisionPlayer;
    
    void OnCollisionEnter(Collision otherCollision)
    {
        if(otherCollision.gameObject.name == "PlayModule(Clone)")
        {
            Debuger.Log("***巴豆妖撞到車子了 !!!***");
            isCollisionPlayer = true;
        }
    }
}
