/*
 * Turns loaded table rows into PlayMaker hashtable proxies that other components look up by
 * referenceName. When ValueSetting.SET_RoleData_Flag is raised, Update runs four steps in order.
 * It adds one stats table per role on this object and one "AdornHave" table that marks every show
 * model as not owned. It then rebuilds the "Role" and "Adorn" prefab tables on ValueSetting.C_BAG
 * from Resources. When TALRIVIAProtocol.UPDATE_SHOW_MODEL is raised, a protocol bit string sets
 * owned show models to 1 in "AdornHave". Each flag is cleared before its work, so one raise
 * triggers one run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SetRoleData : MonoBehaviour {
	
	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (TALRIVIAProtocol.UPDATE_SHOW_MODEL==true) {
			TALRIVIAProtocol.UPDATE_SHOW_MODEL=false;
			UpdateShowModel();
		}
		
		// SetData must run before SetShowData because both claim proxies whose referenceName is
		// empty. After SetData names every role table, the single proxy that SetShowData adds is
		// the only unnamed one left.
		if (ValueSetting.SET_RoleData_Flag==true) {
			ValueSetting.SET_RoleData_Flag=false;
			SetData();
			SetShowData();
			SetModel();
			SetShowModel();
		}
	}
	
		
	void SetData ()
	{
		Debuger.Log("SetData");
		
		// Adds one blank proxy per role row, so three rows in rolearray give three new components
		// on this object.
		for (int x=0;x<ReadData.rolearray.Length ;x++ )
		{
			this.gameObject.AddComponent("PlayMakerHashTableProxy");
		}
		
		
		int k=0;
		
		PlayMakerHashTableProxy[] PlayMakerHash=this.GetComponents<PlayMakerHashTableProxy>();
		// Proxies that already carry a referenceName are skipped, and k advances only when a proxy
		// is claimed, so the unnamed proxies take rolearray rows in component order.
		for (int j = 0; j < PlayMakerHash.Length; j++)
		{
			if(PlayMakerHash[j].referenceName==string.Empty||PlayMakerHash[j].referenceName==null)
			{
				PlayMakerHash[j].referenceName=ReadData.rolearray[k].ClientNo.ToString();
				// ClientNo 3001 starts with LV 1; every other role starts at 0.
				if(ReadData.rolearray[k].ClientNo.ToString()=="3001")
				{
					PlayMakerHash[j].hashTable.Add("LV",1);
				}
				else
				{
					PlayMakerHash[j].hashTable.Add("LV",0);
				}
				
				
				PlayMakerHash[j].hashTable.Add("Jump",ReadData.rolearray[k].Jump);
				PlayMakerHash[j].hashTable.Add("Flying",ReadData.rolearray[k].Flying);
				PlayMakerHash[j].hashTable.Add("Monny_S",ReadData.rolearray[k].Monny_S);
				PlayMakerHash[j].hashTable.Add("ChangeRate",ReadData.rolearray[k].ChangeRate);
				PlayMakerHash[j].hashTable.Add("Magnet",ReadData.rolearray[k].Magnet);
				PlayMakerHash[j].hashTable.Add("Gun",ReadData.rolearray[k].Gun);
				PlayMakerHash[j].hashTable.Add("Giddy",ReadData.rolearray[k].Giddy);
				PlayMakerHash[j].hashTable.Add("AtkRate",ReadData.rolearray[k].AtkRate);
				PlayMakerHash[j].hashTable.Add("UseProps",ReadData.rolearray[k].UseProps);
				PlayMakerHash[j].hashTable.Add("IntimidateRate",ReadData.rolearray[k].IntimidateRate);
				PlayMakerHash[j].hashTable.Add("Escape",ReadData.rolearray[k].Escape);
				PlayMakerHash[j].hashTable.Add("Regain",ReadData.rolearray[k].Regain);
				PlayMakerHash[j].hashTable.Add("TimeReversal",ReadData.rolearray[k].TimeReversal);
				PlayMakerHash[j].hashTable.Add("PriceS",ReadData.rolearray[k].SynthesisPrice);
				PlayMakerHash[j].hashTable.Add("Merge0",ReadData.rolearray[k].Merge0);
				PlayMakerHash[j].hashTable.Add("Merge1",ReadData.rolearray[k].Merge1);
				k++;
			}
			
		}
	
		
	}
	
	void SetShowData()
	{
		Debuger.Log("SetShowData");
		this.gameObject.AddComponent("PlayMakerHashTableProxy");
		
		PlayMakerHashTableProxy[] PlayMakerHash=this.GetComponents<PlayMakerHashTableProxy>();
		for (int j = 0; j < PlayMakerHash.Length; j++)
		{
			if(PlayMakerHash[j].referenceName==string.Empty||PlayMakerHash[j].referenceName==null)
			{
				PlayMakerHash[j].referenceName="AdornHave";
				for (int i = 0; i < ReadData.showmodelarray.Length; i++)
				{
					PlayMakerHash[j].hashTable.Add(ReadData.showmodelarray[i].ClientNo.ToString(),0);
				}
			}
		}
	}
	
	void SetModel()
	{
		
		Debuger.Log("SetModel");
		int k=0;
		
		PlayMakerHashTableProxy[] PlayMakerHash=ValueSetting.C_BAG.GetComponents<PlayMakerHashTableProxy>();
		for (int j = 0; j < PlayMakerHash.Length; j++)
		{
			if(PlayMakerHash[j].referenceName=="Role")
			{
				// Clearing first lets repeated runs rebuild the table instead of failing on
				// Hashtable.Add with existing keys.
				PlayMakerHash[j].hashTable.Clear();
				for (int w = 0; w < ReadData.rolearray.Length; w++)
				{
					// The folder comes from the first character of ModelNo, so ModelNo "1203"
					// loads "Charactor/100/1203". A missing or non-GameObject asset is stored as
					// null through the as cast.
					string model="Charactor/"+ReadData.rolearray[k].ModelNo.Substring(0,1)+"00/";
					
					PlayMakerHash[j].hashTable.Add(ReadData.rolearray[k].ClientNo.ToString(),Resources.Load(model+ReadData.rolearray[k].ModelNo) as GameObject);
					k++;
				}
			}
		}
		
		
		
	}
		
	void SetShowModel ()
	{
		Debuger.Log("SetShowModel");
		int k=0;
		
		PlayMakerHashTableProxy[] PlayMakerHash=ValueSetting.C_BAG.GetComponents<PlayMakerHashTableProxy>();
		for (int j = 0; j < PlayMakerHash.Length; j++)
		{
			if(PlayMakerHash[j].referenceName=="Adorn")
			{
				PlayMakerHash[j].hashTable.Clear();
				for (int w = 0; w < ReadData.showmodelarray.Length; w++)
				{
					string model="Charactor/"+ReadData.showmodelarray[k].ModelNo.Substring(0,1)+"00/";
					
					PlayMakerHash[j].hashTable.Add(ReadData.showmodelarray[k].ClientNo.ToString(),Resources.Load(model+ReadData.showmodelarray[k].ModelNo) as GameObject);
					k++;
				}
			}
		}
		
		
		
	}
	
	
	
	void UpdateShowModel()
	{
		Debuger.Log("UpdateShowModel");
		List<int> ownedModelIds=new List<int>();
		char[] bits=TALRIVIAProtocol.BIT_STRING.ToCharArray();
		for (int i = 0; i < bits.Length; i++)
		{
			Debuger.Log(i+"="+bits[i]);
			// Bit position i maps to id 40 - i, counting from the left, so "0110" gives ids 39 and
			// 38.
			if (bits[i]=='1')
			{
				ownedModelIds.Add(40-i);
			}
		}
		

		Debuger.Log("-------"+ownedModelIds.Count);
		
		PlayMakerHashTableProxy[] PlayMakerHash=this.GetComponents<PlayMakerHashTableProxy>();
		for (int j = 0; j < PlayMakerHash.Length; j++)
		{
			if(PlayMakerHash[j].referenceName=="AdornHave")
			{
				for (int k = 0; k < ownedModelIds.Count; k++)
				{
					for (int i = 0; i < ReadData.showmodelarray.Length; i++)
					{
						if(ownedModelIds[k]==ReadData.showmodelarray[i].Id)
						{
							// This only ever sets entries to 1; models whose bit is 0 keep
							// whatever value they already had.
							PlayMakerHash[j].hashTable[ReadData.showmodelarray[i].ClientNo.ToString()]=1;
							break;
						}
					}
				}
				// Only the first "AdornHave" proxy is updated.
				break;
			}
		}
		
	}
}
