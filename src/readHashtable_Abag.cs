/*
 * On each frame it clears sendIfOrderItem.hasUpdateA. When loadInitItem.isLoadInitItem is set, it
 * copies six server item counts into the hash table and then clears that flag, so each signal is
 * handled once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

public class readHashtable_Abag : MonoBehaviour
{
	public PlayMakerHashTableProxy proxy;
	void Update(){
		if(sendIfOrderItem.hasUpdateA)
		{
			sendIfOrderItem.hasUpdateA = false;
		}
		if(loadInitItem.isLoadInitItem)
		{
			assignFromServer();
			loadInitItem.isLoadInitItem = false;
		}
	}
	
	void assignItemNumFromServer(){
	}
	
	void assignFromServer(){
		// Keys "1001" to "1006" take TALRIVIAProtocol.propNum indices 9 to 14, so the index is always
		// the key minus 992.
		proxy.hashTable["1001"] = (int)TALRIVIAProtocol.propNum[9];
		proxy.hashTable["1002"] = (int)TALRIVIAProtocol.propNum[10];
		proxy.hashTable["1003"] = (int)TALRIVIAProtocol.propNum[11];
		proxy.hashTable["1004"] = (int)TALRIVIAProtocol.propNum[12];
		proxy.hashTable["1005"] = (int)TALRIVIAProtocol.propNum[13];
		proxy.hashTable["1006"] = (int)TALRIVIAProtocol.propNum[14];
	}
}
