/*
 * Gathers level editor data from the hash table and array list proxies on the owner object and
 * joins it into comma-separated strings. It wraps those strings in a LitJson object and logs the
 * resulting JSON before sending "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using LitJson;

[ActionCategory("LevelEditor")]
[Tooltip("")]
public class UploadData : FsmStateAction
{
	[RequiredField]
	[HideInInspector]
	public FsmOwnerDefault gameObject;
	
	private string levelstring;
	private string hashvoid;
	private string moduledate;
	
	public override void OnEnter()
	{
		Debuger.Log("UploadData");
		
		int i, j;
		GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
		PlayMakerHashTableProxy[] hash = go.GetComponents<PlayMakerHashTableProxy>();
		PlayMakerArrayListProxy[] arr = go.GetComponents<PlayMakerArrayListProxy>();
		for (i = 0; i < hash.Length; i++)
			{
			switch (hash[i].referenceName)
				{
				case "LevelString":
						// Needs a LevelName key in the LevelString table; if the key is missing
						// the lookup gives null and ToString throws.
						levelstring = hash[i].hashTable["LevelName"].ToString();
					break;

				case "Void":
					// Keys are expected as "0SpaceEditInfo", "1SpaceEditInfo" and so on up to
					// Count-1. With three entries a, b and c, the result is "a,b,c".
					for (j = 0; j < hash[i].hashTable.Count; j++)
						{
						if(j == 0)
							{
							hashvoid = hash[i].hashTable[j + "SpaceEditInfo"].ToString();
							}
						else
							{
							hashvoid = hashvoid + "," + hash[i].hashTable[j + "SpaceEditInfo"].ToString();
							}
						}
					break;
					
				default:break;
				}
			}
		for (i = 0; i < arr.Length; i++)
			{
			switch(arr[i].referenceName)
				{
				case "ModuleDate":
					// Items are joined in list order with no trailing comma; an empty list leaves
					// moduledate unchanged.
					for (j = 0; j < arr[i].arrayList.Count; j++)
						{
						if(j == 0)
							{
							moduledate = arr[i].arrayList[j].ToString();
							}
						else
							{
							moduledate = moduledate + "," + arr[i].arrayList[j].ToString();
							}
						}
					break;
				default:break;
				}
			}
		
		JsonData UploadJson = new JsonData();
		UploadJson["LevelString"] = levelstring;
		UploadJson["Void"] = hashvoid;
		UploadJson["ModuleDate"] = moduledate;
		
		string json = UploadJson.ToJson();
		Debuger.Log("上傳JSON : " + json);

		Fsm.Event("Yes");
	}
}
