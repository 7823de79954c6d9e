/*
 * Classifies a non-trigger collider named "FloorColl_Slope" by its local x angle and raises shared
 * static slope flags. Collision with "PlayModule(Clone)" toggles the static isflat flag. A
 * Player-tagged trigger toggles isSlope_X, but only once some instance has marked a slope. The
 * flags are static and shared by all instances; Awake resets them before any Start of the same
 * scene load sets them.
 */
using UnityEngine;

public class slope_x : MonoBehaviour {
	
	Transform myTransform;
	float slopeAngle_X;
	public static bool isSlope_X;
	public static bool isflat;
	bool isTrigger;
	public static bool isNegativeSlope_X;
	public static bool isPositionSlope_X;
	string slopeName;
	
	void Awake(){
		isSlope_X = false;
		isNegativeSlope_X = false;
		isPositionSlope_X = false;
	}
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		slopeAngle_X = myTransform.localEulerAngles.x; 
		isTrigger = collider.isTrigger;
		slopeName = myTransform.name;
		if(isTrigger == false)
		{
			// Euler angles read 0 to 360, so a tilt of -10 degrees reads 350 and counts as
			// positive; exactly 0, 90, 180 or 270 sets neither flag.
			if((slopeAngle_X > 270 &&  slopeAngle_X <360)
			||(slopeAngle_X >90 && slopeAngle_X < 180)){
				if(slopeName == "FloorColl_Slope"){
				isPositionSlope_X = true;
				Debuger.Log("FloorColl_Slope縱向正斜面");
				}
			}
			if((slopeAngle_X >0 && slopeAngle_X <90)
			||(slopeAngle_X >180 && slopeAngle_X <270)){
				if(slopeName == "FloorColl_Slope"){
				isNegativeSlope_X = true;
				Debuger.Log("FloorColl_Slope縱向反斜面");
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision otherCollision){
		if(otherCollision.gameObject.name == "PlayModule(Clone)"){
			isflat = false;
			Debuger.Log("*******進入碰撞斜面*******");
		}
	}
	
	void OnCollisionExit(Collision otherCollision){
		if(otherCollision.gameObject.name == "PlayModule(Clone)"){
			isflat = true;
			Debuger.Log("********進入平面*******");
		}
	}
	
	void OnTriggerEnter (Collider otherCollider)
	{
		if(otherCollider.CompareTag("Player")){	
			// Tests the shared flags, so any classified slope in the scene lets this trigger set
			// isSlope_X.
			if(isNegativeSlope_X == true || isPositionSlope_X == true){
				isSlope_X = true;
				Debuger.Log("進入縱trigger斜面**");
			}
		}
	}
	
	void OnTriggerExit (Collider otherCollider)
	{
		if(otherCollider.CompareTag("Player")){	
			if(isNegativeSlope_X == true || isPositionSlope_X == true){
				isSlope_X = false;
				Debuger.Log("離開縱trigger斜面**");
			}
		}
	}
}
