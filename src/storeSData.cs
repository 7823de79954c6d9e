/*
 * Gathers startup data. Offline or unconnected sessions fill variables from local user data and
 * leave at once with "Yes". Otherwise OnUpdate waits for TALRIVIAProtocol.canPlayGame and requests
 * the level record from the server once. If five seconds pass first, it shows message box 35 and
 * sends "Not".
 */
using UnityEngine;
using ProtocolEnum;
using StructInfo;
using System;
using Holoville.HOTween;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("獲 取 server 初始化資料 ")]
public class storeSData : FsmStateAction {
	const float max_wait = 5f; //等待時間

	public FsmInt RoleModel;
	public FsmInt CurrentMaxLevel;
	public FsmInt unReadFriendInvitedNum;
	public FsmInt unReadLetterNum;
	
	private bool Flag;
	float waittime;

	public override void OnEnter ()
	{

		waittime = Time.time + max_wait;

		TALRIVIAProtocol.YES_GET_LEVEL_NUB = false;
			
		// Flag lets GetServerData run only once per entry.
		Flag = true;
		if(myLevelRecord.loginTypeNum == (int)LoginType.OFFLINE_LOGIN || !TALRIVIAProtocol.isConnectServer)
		{ //離線=================
			RoleModel.Value = Convert.ToInt32(FunMacro.user.useRoleId);
			TALRIVIAProtocol.START_MODEL = Convert.ToInt32(FunMacro.user.useRoleId);
			unReadLetterNum.Value = 0;
			// These are the flags isReadLevelNub and isAssignRole look for.
			TALRIVIAProtocol.isReadLevelNub = true;
			SetTurnRole.canUseRole = true;
			Fsm.Event("Yes");
		}
		
	}

	public override void OnUpdate()
	{
		if(TALRIVIAProtocol.canPlayGame && Flag)
		{
			Flag = false;
			GetServerData();
		}
		else if(Time.time > waittime)
		{
			MessageBox.CreateMessageBox<int>(35, null);
			Fsm.Event("Not");
		}
		
	}

	void GetServerData()
	{
		//當登入成功就會往server 端要目前解到的關卡數與解開關卡的小關卡物品  server : S 4-5 
		int levelMUL = Mathf.FloorToInt(Convert.ToInt32(FunMacro.user.levelPro) * 0.01f);
		Debuger.Log("m = " + levelMUL);
		MonoSingleton<TALRIVIASocket>.Inst.Push<UInt16>((UInt16)levelMUL);

		// send command
		MonoSingleton<TALRIVIASocket>.Inst.SendMsg((int)tMessageKind.CMD_REQ_GET_LEVEL, 5);// S_level
		Fsm.Event("Yes");
	}
	/// <summary>
	/// Resets "LV" to 0 in every hash-table proxy on ROLE_TABLE except "AdornHave". Then, for each
	/// server role id, it finds the config role with that Id and sets the level on the proxy whose
	/// referenceName is that role's ClientNo.
	/// </summary>
	void SetServerRoleData()
	{
		Debuger.Log("SetServerRoleData");
		GameObject go = ValueSetting  .ROLE_TABLE ;
		PlayMakerHashTableProxy[] pmhash = go.GetComponents<PlayMakerHashTableProxy>();
		
		//將config , server角色清單一一的比對
		for(int i = 0; i < pmhash.Length; i++)
		{
			if(pmhash[i].referenceName != "AdornHave")
			{
				pmhash[i].hashTable["LV"] = 0;
			}
		}
		if(TALRIVIAProtocol .badoRole  !=null)
		{
			for(int j =0;j<TALRIVIAProtocol.badoRole.Length;j++)
			{
				for(int i = 0; i < ReadData.rolearray.Length; i++)
				{
					//當id相同時才會顯示Server上的等級
					if(Convert.ToInt32(TALRIVIAProtocol.badoRole[j]) == ReadData.rolearray[i].Id )
					{
						for(int w = 0; w < pmhash.Length; w++)
						{

							if(ReadData.rolearray[i].ClientNo.ToString() == pmhash[w].referenceName  )
							{
								// LV is read at the same index as badoRole, so LV[j] must belong
								// to badoRole[j].
								pmhash[w].hashTable["LV"] = Convert.ToInt32(TALRIVIAProtocol.LV[j]);

								break;
							}
						}
						break;
					}
				}
			}

		}
	}

}
