/*
 * An action with no behavior beyond its base class.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("JalranoAction")]
[Tooltip("專案起始Action")]
public class StartAction : FsmStateAction
{
	public StartAction()
    { }

	
}
