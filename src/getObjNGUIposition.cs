/*
 * Makes an NGUI panel follow a world object as seen by "Main Camera". OnEnter caches the panel
 * transform and the camera. traceObj then projects the target onto the screen and turns it into an
 * offset from the screen centre. suits scales that offset and sets it as the panel's local
 * position. OnUpdate repeats this each frame once a camera was found.
 */
using UnityEngine;
using System;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"), Tooltip("取 得 物 件 在 NGUI 的 位 置")]
public class getObjNGUIposition : FsmStateAction
{
	private Camera myCamera;
	public FsmGameObject TargetObj;
	private GameObject targetObj;
	private Vector3 screenPos ;
	public UIPanel uipanel ;
	
	public FsmVector3 TargetPosition;
	private Transform targetTransform;			//追蹤物
	public bool everyFrame;
	private float mytime;
	private float _fieldOfViewValue;
	private bool isfindcamera;
	
	public override void OnEnter()
	{
		try 
		{
			targetTransform = uipanel.gameObject.transform;
			// With no object named "Main Camera", GetComponent throws, the catch logs it, and
			// Finish is skipped.
			myCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
			if(null !=myCamera)
			{
				_fieldOfViewValue = myCamera.fieldOfView;
				traceObj();
			}
			
			if (!everyFrame)
			{
				Finish();
			}
    	}
		
		catch (Exception ex) 
		{
    		Debuger.Log("getObjNGUIposition = " + ex.Message);
    	}
		finally 
		{
    	}
		
	}
	
	public override void OnUpdate()
	{
		if(null !=myCamera)
		{
			traceObj();
		}
		
	}

	
	private void traceObj()
	{
		float _posX;
		float _posY = 0f;
		// This stores the panel position from before this frame's move, even when no target is
		// set.
		TargetPosition.Value = targetTransform.position;

		targetObj = TargetObj.Value;
		if(null == targetObj)
		{
			return;
		}

		// A zoom change only refreshes the cached value, so the panel skips this frame and moves
		// again on the next.
		if(myCamera.fieldOfView!=_fieldOfViewValue)
		{
			Debuger.Log("攝影機縮放了 !!");
			_fieldOfViewValue = myCamera.fieldOfView;
			return;
		}
		screenPos = myCamera.WorldToScreenPoint(targetObj.transform.position);
		// Example: on 1280x720, a target at screen (800, 500) gives (160, 140); Screen.width/2 is
		// integer division.
		_posX =  screenPos.x - Screen.width/2;
		_posY = screenPos.y - Screen.height/2;
		try 
		{
			suits(_posX , _posY);
    	} 
		catch (Exception ex) 
		{
    		Debuger.Log("****發生的異常是:" + ex );
    	} 
		
	}
	
	private void suits(float x,float y)
	{
		if(uipanel.transform != null)
		{
			uipanel.transform.localPosition = new Vector3(x * machineStyleDetective .scaleRatioX,y * machineStyleDetective.scaleRatioY , 0f  );
		}
	}
}
