/*
 * Copies mystery-box results into PlayMaker proxies and user data, and each action always ends by
 * sending the "Yes" event. YesOpenBox rolls a weighted random award for the user's current box
 * type and stores it in ValueSetting.GET_BOX_AWARD_DATA. UpdateBoxAwardData then writes that award
 * into the "ServerReward" hash table and clears the user's box state. UpdateBoxData copies
 * ValueSetting.GET_BOX_DATA into the F_BAG and B_Bag proxies.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Box")]
[Tooltip ("更新神秘箱獎勵資訊")]
public class UpdateBoxAwardData : FsmStateAction{

	public override void OnEnter(){
		Debuger.Log("UpdateBoxAwardData");
		GameObject bagvalue = ValueSetting.B_BAG;
		PlayMakerHashTableProxy[] proxys = bagvalue.GetComponents<PlayMakerHashTableProxy>();

		// Only the first proxy named "ServerReward" is updated. If none exists, the user's box
		// fields are left untouched and the event still fires.
		for(int j = 0; j < proxys.Length; j++){
			Debuger.Log(proxys[j].referenceName);
			if(proxys[j].referenceName == "ServerReward"){
				proxys[j].hashTable["ChestID"] = ValueSetting.GET_BOX_AWARD_DATA.award;
				proxys[j].hashTable["ChestNub"] = ValueSetting.GET_BOX_AWARD_DATA.awardNumber;

				// Resetting type, level and play count before UpdateUserData empties the user's
				// box once its award is recorded.
				FunMacro.user.boxType = "0";
				FunMacro.user.boxLevel = 0;
				FunMacro.user.playGameNum = 0;

				FunMacro.UpdateUserData();
				break;
			}
		}
		
		Fsm.Event("Yes");
	}
}

[ActionCategory("Box")]
[Tooltip("更新神秘箱資訊")]
public class UpdateBoxData : FsmStateAction
{
	public override void OnEnter()
	{
		Debuger.Log("UpdateBoxData");
		int levelNub = FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value;
		Debuger.Log("levelnub = " + levelNub);
		// Below level 301 no proxy is touched and the action only sends "Yes".
		if(levelNub >= 301){
			GameObject myCenterValue = ValueSetting.F_BAG;
			PlayMakerHashTableProxy[] proxys = myCenterValue.GetComponents<PlayMakerHashTableProxy>();
			for(int j = 0; j < proxys.Length; j++){
				Debuger.Log(proxys[j].referenceName);
				if(proxys[j].referenceName == "ID_Value"){
					Debuger.Log(ValueSetting.GET_BOX_DATA.totalNumber);
					Debuger.Log(ValueSetting.GET_BOX_DATA.count);
					Debuger.Log(ValueSetting.GET_BOX_DATA.level);
					proxys[j].hashTable["ChestGetLimit"] = ValueSetting.GET_BOX_DATA.totalNumber;
					proxys[j].hashTable["ChestGetOn"] = ValueSetting.GET_BOX_DATA.count;
					proxys[j].hashTable["ChestLevelNub"] = ValueSetting.GET_BOX_DATA.level;

					// B_Bag is looked up as a sibling of F_BAG under the same parent object.
					GameObject bagvalue = myCenterValue.transform.parent.transform.Find("B_Bag").gameObject;
					PlayMakerArrayListProxy[] Alproxys = bagvalue.GetComponents<PlayMakerArrayListProxy>();
					for(int k = 0; k < Alproxys.Length; k++){
						Debuger.Log(Alproxys[k].referenceName);
						if(Alproxys[k].referenceName == "B_Bag"){
							Debuger.Log(ValueSetting.GET_BOX_DATA.type);
							// Clearing before adding leaves the list holding exactly one entry,
							// the current box type.
							Alproxys[k].arrayList.Clear();
							Alproxys[k].arrayList.Add(ValueSetting.GET_BOX_DATA.type);
							break;
						}
					}
					break;
				}
			}
		}

		Fsm.Event("Yes");
	}
}

[ActionCategory("Box")]
[Tooltip("開啟神秘箱")]
public class YesOpenBox : FsmStateAction
{
	// 計時用
	float mTempTime;
	float mTime;

	bool mOpenBox;
	public override void OnEnter()
	{
		Debuger.Log("YesOpenBox");

		// Random.Range includes both ends, so prob is 0 only on an exact 0.0 roll and otherwise
		// falls in 1..100.
		int prob = Mathf.CeilToInt(Random.Range(0f, 100f));
		int probRsult = 0;
		for(int i = 0; i < ReadData.mysticboxarray.Length; i++){
			// Only rows whose BoxType plus 2000 matches the user's boxType string count. Their
			// BoxChances accumulate until the sum reaches prob. With chances 30, 50 and 20 and
			// prob 65, the sum goes 30 and then 80, so the second row wins. If no row matches, the
			// award data keeps its previous values.
			if(FunMacro.user.boxType == (ReadData.mysticboxarray[i].BoxType+2000).ToString()){
				probRsult += ReadData.mysticboxarray[i].BoxChances;
				if(probRsult >= prob){
					ValueSetting.GET_BOX_AWARD_DATA.award = ReadData.mysticboxarray[i].BoxAward;
					ValueSetting.GET_BOX_AWARD_DATA.awardNumber = ReadData.mysticboxarray[i].BoxAwardNum;
					for(int j = 0; j < ReadData.itemarray.Length; j++){
						// The award is converted from a server ItemId to its ClientNo. starGold is
						// synced from Money_SNub before ReceiveAward, and ReceiveAward runs only
						// when a matching item is found.
						if(ValueSetting.GET_BOX_AWARD_DATA.award == ReadData.itemarray[j].ItemId){
							ValueSetting.GET_BOX_AWARD_DATA.award = ReadData.itemarray[j].ClientNo;
							FunMacro.user.starGold = FsmVariables.GlobalVariables.GetFsmInt("Money_SNub").Value;
							FunMacro.ReceiveAward(ValueSetting.GET_BOX_AWARD_DATA.award, ValueSetting.GET_BOX_AWARD_DATA.awardNumber);
							j = ReadData.itemarray.Length;
							break;
						}
					}
					i = ReadData.mysticboxarray.Length;
					break;
				}
			}
		}

		Fsm.Event("Yes");
	}
}
