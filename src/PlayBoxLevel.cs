/*
 * Sets the stored PLAY_BOX_LEVEL flag to 1, which CheckPlayBoxLevel and ResBox test, then fires
 * "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;

[Tooltip("遊玩擁有神祕相關卡")]
[ActionCategory("Box")]
public class PlayBoxLevel : FsmStateAction {
	public PlayBoxLevel(){}
	
	public override void OnEnter(){
		Debuger.Log("PlayBoxLevel");
		PlayerPrefs.SetInt("PLAY_BOX_LEVEL",1);
		Fsm.Event("Yes");
	}
}
