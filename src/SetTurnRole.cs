/*
 * Pushes role values from the protocol into the "C_Bag" proxy, found among this object's hashtable
 * proxies that Start caches in the static hash. UPDATE_ROLE_FLAG copies the drawn role's id, level
 * and price and then raises mTurnFlag. mGetRoleFlag writes the current model into "NowRole" and
 * raises canUseRole. The flags are static, so any code can raise or read them.
 */
using UnityEngine;

public class SetTurnRole : MonoBehaviour {
	
	public static bool mTurnFlag;
	public static bool mGetRoleFlag;
	public static bool canUseRole;
	
	public static PlayMakerHashTableProxy[] hash;
	

	// Use this for initialization
	void Start () {
		mTurnFlag=false;
		mGetRoleFlag=false;
		hash=this.GetComponents<PlayMakerHashTableProxy>();
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if (TALRIVIAProtocol.UPDATE_ROLE_FLAG==true)
		{
			TALRIVIAProtocol.UPDATE_ROLE_FLAG=false;
			UpdateRole();
		}
		
		
		if (mGetRoleFlag==true) 
		{
			for (int i = 0; i < hash.Length; i++)
			{
				Debuger.Log(hash[i].referenceName);
				if(hash[i].referenceName.ToString()=="C_Bag")
				{
					hash[i].hashTable["NowRole"]=TALRIVIAProtocol.START_MODEL;
					Debuger.Log("我現在用的的角色模型是:"+TALRIVIAProtocol.START_MODEL);
					canUseRole=true;
					break;
				}
			}
			// The flag is cleared even when no "C_Bag" proxy exists, so the check runs once per
			// raise.
			mGetRoleFlag=false;
		}
		
		
		
		
	}
	
	void UpdateRole ()
	{
		Debuger.Log("SetTurnRole-----------------------------");
		for (int i = 0; i < hash.Length; i++)
		{
			Debuger.Log(hash[i].referenceName);
			if(hash[i].referenceName.ToString()=="C_Bag")
			{
				Debuger.Log(ValueSetting.GET_ROLED_DATA.clientNo);
				Debuger.Log(ValueSetting.GET_ROLED_DATA.level);
				Debuger.Log(ValueSetting.GET_ROLED_DATA.rolePrice);
				// The client number is stored as an int, while level and price are stored as
				// received.
				hash[i].hashTable["PumpRoleID"]=System.Convert.ToInt32(ValueSetting.GET_ROLED_DATA.clientNo);
				hash[i].hashTable["PumpRoleLv"]=ValueSetting.GET_ROLED_DATA.level;
				hash[i].hashTable["PumpRolePrice"]=ValueSetting.GET_ROLED_DATA.rolePrice;
				break;
			}
		}
		
		mTurnFlag=true;
	}
	
}
