/*
 * Mirrors slope_x on the local z angle, with its own static flags. The angle ranges are labelled
 * the other way round: (270,360) and (90,180) mark a negative slope, and (0,90) and (180,270) mark
 * a positive one. Collision with "PlayModule(Clone)" toggles this class's isflat. A Player-tagged
 * trigger toggles isSlope_Z only after some instance has classified a slope. Awake clears the
 * flags before Start sets them.
 */
using UnityEngine;

public class slope_z : MonoBehaviour {
	
	Transform myTransform;
	float slopeAngle_Z;
	public static bool isSlope_Z;
	public static bool isflat;
	bool isTrigger;
	public static bool isNegativeSlope_Z;
	public static bool isPositionSlope_Z;
	string slopeName;
	
	void Awake(){
		isSlope_Z = false;
		isNegativeSlope_Z = false;
		isPositionSlope_Z = false;
	}
	
	// Use this for initialization
	void Start () {
		myTransform = transform;
		slopeAngle_Z = myTransform.localEulerAngles.z; 
		isTrigger = collider.isTrigger;
		slopeName = myTransform.name;
		if(isTrigger == false)
		{
			// A tilt of -10 degrees about z reads 350 and sets isNegativeSlope_Z; exact multiples
			// of 90 set neither flag.
			if((slopeAngle_Z > 270 &&  slopeAngle_Z <360)
			||(slopeAngle_Z >90 && slopeAngle_Z < 180)){
				if(slopeName == "FloorColl_Slope"){
				isNegativeSlope_Z = true;
				Debuger.Log("FloorColl_Slope橫向反斜面");
				}
			}
			if((slopeAngle_Z >0 && slopeAngle_Z <90)
			||(slopeAngle_Z >180 && slopeAngle_Z <270)){
				if(slopeName == "FloorColl_Slope"){
				isPositionSlope_Z = true;
				Debuger.Log("FloorColl_Slope橫向正斜面");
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
			// The flags are shared, so any classified slope lets this trigger set isSlope_Z.
			if(isNegativeSlope_Z == true || isPositionSlope_Z == true){
				isSlope_Z = true;
				Debuger.Log("進入橫trigger斜面**");
			}
		}
	}
	
	void OnTriggerExit (Collider otherCollider)
	{
		if(otherCollider.CompareTag("Player")){	
			if(isNegativeSlope_Z == true || isPositionSlope_Z == true){
				isSlope_Z = false;
				Debuger.Log("離開橫trigger斜面**");
			}
		}
	}
}
