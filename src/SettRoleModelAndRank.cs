/*
 * Keeps several PlayMaker tables on this object in step with protocol data, driven by three flags
 * checked each frame. SET_RoleModelAndRank_Flag caches the proxies into hash and writes the role
 * count and each role's color. UPDATE_ROLE_MODEL sets the current role and adorn, then refreshes
 * the ticket counts. UPDATE_ITEM_COUNT copies the saved counts back into "ToyTicket". Only the
 * first branch fills hash, so the other two need it to have run first.
 */
using UnityEngine;
using System.Collections;

public class SettRoleModelAndRank : MonoBehaviour
{	
	private PlayMakerHashTableProxy[] hash;

	// Use this for initialization
	void Start () 
	{

		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (TALRIVIAProtocol.UPDATE_ROLE_MODEL==true)
		{
			TALRIVIAProtocol.UPDATE_ROLE_MODEL=false;
			UpdateRoleModel();
			RiceNumber();
		}
		
		if(TALRIVIAProtocol.UPDATE_ITEM_COUNT==true)
		{
			TALRIVIAProtocol.UPDATE_ITEM_COUNT=false;
			UpdateItem6Count();
		}
		
		
		if (ValueSetting.SET_RoleModelAndRank_Flag == true)
		{
			ValueSetting.SET_RoleModelAndRank_Flag=false;
			hash=this.GetComponents<PlayMakerHashTableProxy>();
			SetOpenRoleNumber();
			RoleRank();
		}
	}
	
	
	void SetOpenRoleNumber ()
	{
		Debuger.Log("SetOpenRoleNumber");
		for (int i = 0; i < hash.Length; i++)
		{
			Debuger.Log(hash[i].referenceName);
			if(hash[i].referenceName.ToString()=="C_Bag")
			{
				hash[i].hashTable["OfOpenRole"]=ReadData.rolearray.Length;
				break;
			}
		}
	}
	
	
	void RoleRank ()
	{
		Debuger.Log("RoleRank");
		for (int i = 0; i < hash.Length; i++)
		{
			if (hash[i].referenceName=="RoleLevel")
			{
	
				for (int j = 0; j < ReadData.rolearray.Length; j++) 
				{
					// Uses Add, which throws if a ClientNo key is already in "RoleLevel".
					hash[i].hashTable.Add(ReadData.rolearray[j].ClientNo.ToString(),ReadData.rolearray[j].Color);
				}

				break;
			}
		}
	}
	
	
	
	void UpdateRoleModel()
	{
		Debuger.Log("UpdateRoleModel");
		for (int i = 0; i < hash.Length; i++)
		{
			
			Debuger.Log(hash[i].referenceName);
			if(hash[i].referenceName.ToString()=="C_Bag")
			{
				Debuger.Log("before NowRole : "+hash[i].hashTable["NowRole"]);
				Debuger.Log("UpdateRoleModel : "+TALRIVIAProtocol.START_MODEL);
				Debuger.Log("UpdateRoleModel : "+TALRIVIAProtocol.START_SHOW_MODEL);
				hash[i].hashTable["NowAdorn"]=TALRIVIAProtocol.START_SHOW_MODEL;
				hash[i].hashTable["NowRole"]=TALRIVIAProtocol.START_MODEL;
				
				Debuger.Log("after NowRole : "+hash[i].hashTable["NowRole"]);
				
				break;
			}
		}
		
	}
	
	void RiceNumber ()
	{
		Debuger.Log("RiceNumber");
		// A fresh table is created each time, so it holds only the two counts written below, and
		// it stays empty if no "ToyTicket" proxy is found.
		TALRIVIAProtocol.ITEM_NUMBER=new System.Collections.Hashtable();
		for (int i = 0; i < hash.Length; i++)
		{
			Debuger.Log(hash[i].referenceName);
			if(hash[i].referenceName.ToString()=="ToyTicket")
			{
				// propNum[5] goes to key "5001" here and to "6" in ITEM_NUMBER; propNum[6] goes to
				// "5002" and "7".
				hash[i].hashTable["5001"]=System.Convert.ToInt32(TALRIVIAProtocol.propNum[5]);
				TALRIVIAProtocol.ITEM_NUMBER.Add("6",System.Convert.ToInt32(TALRIVIAProtocol.propNum[5]));
				hash[i].hashTable["5002"]=System.Convert.ToInt32(TALRIVIAProtocol.propNum[6]);
				TALRIVIAProtocol.ITEM_NUMBER.Add("7",System.Convert.ToInt32(TALRIVIAProtocol.propNum[6]));
	
				break;
			}
		}
		
		
	}
	
	void UpdateItem6Count ()
	{
		Debuger.Log("UpdateItemCount");
		
		for (int i = 0; i < hash.Length; i++)
		{
			Debuger.Log(hash[i].referenceName);
			if(hash[i].referenceName.ToString()=="ToyTicket")
			{
	
				// Needs the ITEM_NUMBER table that RiceNumber creates, and copies its values as
				// stored, without conversion.
				hash[i].hashTable["5001"]= TALRIVIAProtocol.ITEM_NUMBER["6"];
				hash[i].hashTable["5002"]= TALRIVIAProtocol.ITEM_NUMBER["7"];
				break;
			}
		}
		
	}
	
}
