/*
 * Relays tween callbacks to the PlayMaker action that attached this component, acting only when
 * the passed id equals its own. On completion it sends finishEvent and finishes the action, except
 * for a looping tween with donotfinish set, which is ignored.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class HoTweenFSMEvents : MonoBehaviour 
{
	public static int hotweenIDCount = 0;
	
	public int hotweenID;
	public HutongGames.PlayMaker.Actions.HoTweenFsmAction hotweenFSMAction;
	public bool donotfinish;
	public bool islooping;
	
	private void hoTweenOnStart(int anhoTweenID)
	{
		if (hotweenID == anhoTweenID)
		{
			hotweenFSMAction.Fsm.Event(hotweenFSMAction.startEvent);
		}
	}
	
	public void hoTweenOnComplete(int anhoTweenID)
	{
		if (hotweenID == anhoTweenID)
		{

			if (islooping)
			{
				if ( !donotfinish )
				{
					hotweenFSMAction.Fsm.Event(hotweenFSMAction.finishEvent);
					hotweenFSMAction.Finish();	
				}
			}
			else
			{
				hotweenFSMAction.Fsm.Event(hotweenFSMAction.finishEvent);
				hotweenFSMAction.Finish();
			}
		}
	}
}
