/*
 * Builds six parallel PlayMaker lists, one entry per player who sent an invitation, once the
 * invite data is ready. Start loads every texture under Resources/Textures into an index-keyed
 * table used for fallback avatars. Start also registers this component with NotificationsManager
 * under the names showInviteList and requestInvited. showInviteList clears the lists and then polls once per frame
 * until four static readiness flags all hold (with no invites it stops after clearing). It then appends one entry per inviter to each list,
 * so index i describes the same inviter everywhere, and finally resets the shared flags and raises
 * isFinish1508.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class AJoin : MonoBehaviour
{
	/// <summary>
	/// Snapshot of the invite count taken when showInviteList starts; the fill loop uses this
	/// value, not the live count.
	/// </summary>
	private int inviteCount;
	/// <summary>
	/// Parallel lists: every pass of the fill loop appends to all of them in the same order as
	/// FriendsInfo.friendsInviteData.
	/// </summary>
	public PlayMakerArrayListProxy PMAL_FriendID;
	public PlayMakerArrayListProxy PMAL_FriendName;
	public PlayMakerArrayListProxy PMAL_FriendModel;
	public PlayMakerArrayListProxy PMAL_FriendPhoto;
	public PlayMakerArrayListProxy PMAL_FriendMap;
	public PlayMakerArrayListProxy PMAL_ApplicationTime;
	
	
	private float waitTime;
	/// <summary>
	/// Static, so it is shared by all instances; set true after the lists are filled, or when
	/// requestInvited finds no invites.
	/// </summary>
	public static bool isFinish1508;
	
	/// <summary>
	/// Keys run from 0 to n-1 in Resources.LoadAll order, where n is the number of textures loaded.
	/// </summary>
	Dictionary<int,Texture2D> listTexture = new Dictionary<int, Texture2D>();
	
	void Start()
	{
		NotificationsManager.Instance.AddListener(this, "showInviteList");
		NotificationsManager.Instance.AddListener(this, "requestInvited");
		
		UnityEngine.Object[] objAry = Resources.LoadAll("Textures");
		Texture2D[] texArray=new Texture2D[objAry.Length];
		for(int i=0;i<objAry.Length;i++)
		{
			texArray[i]=(Texture2D)objAry[i];
			listTexture.Add(i,texArray[i]);
		}		
	}
	
	IEnumerator requestInvited()
	{
		// Waits 1.5 seconds before checking whether any invites were reported.
		yield return new WaitForSeconds(1.5f);

		if(TALRIVIAProtocol.inviteFriendNum>0)
		{
		}
		else
		{
			Debuger.Log("尚未找到邀請人數:"+TALRIVIAProtocol.inviteFriendNum);
			PMAL_FriendID.arrayList.Clear();
			PMAL_FriendName.arrayList.Clear();
			PMAL_FriendModel.arrayList.Clear();
			PMAL_FriendPhoto.arrayList.Clear();
			PMAL_FriendMap.arrayList.Clear();
			PMAL_ApplicationTime.arrayList.Clear();
			isFinish1508 = true;
		}
	}
	
    IEnumerator showInviteList()
    {
		inviteCount = TALRIVIAProtocol.inviteFriendNum;
		Debuger.Log ("邀請者的人數是:" + inviteCount);
		// With zero invites the lists are emptied and the run ends, leaving the shared flags to the
		// next run that has invites to add.
		if(inviteCount == 0)
		{
			PMAL_FriendID.arrayList.Clear();
	        PMAL_FriendName.arrayList.Clear();
	        PMAL_FriendModel.arrayList.Clear();
	        PMAL_FriendPhoto.arrayList.Clear();
			PMAL_FriendMap.arrayList.Clear();
			PMAL_ApplicationTime.arrayList.Clear();
			yield break;
		}
        // Removes entries left from an earlier run when inviteCount is nonzero, so the new fill does not
        // append to stale data.
        if(PMAL_FriendID.arrayList.Count != 0)
        {
            PMAL_FriendID.arrayList.Clear();
	        PMAL_FriendName.arrayList.Clear();
	        PMAL_FriendModel.arrayList.Clear();
	        PMAL_FriendPhoto.arrayList.Clear();
			PMAL_FriendMap.arrayList.Clear();
			PMAL_ApplicationTime.arrayList.Clear();
        }

        while(true)
        {
            // All four static conditions must hold in the same frame; otherwise the coroutine
            // yields to the end of the frame and checks again, with no timeout.
            if(TALRIVIAProtocol.inviteFriendNum>0 && requestInviteFriendList.isOk && Load_Pic.isLoadApplicationPhotoOk && TALRIVIAProtocol.isPass1508)
            {
                // Runs inviteCount times, so friendsInviteData must hold at least inviteCount entries.
                for(int i=0;i<inviteCount;i++)
                {
					PMAL_FriendID.arrayList.Add(FriendsInfo.friendsInviteData[i].Friend_ID.ToString());
					Debuger.Log("名字是: " + FriendsInfo.friendsInviteData[i].Friend_Name);
                    PMAL_FriendName.arrayList.Add(FriendsInfo.friendsInviteData[i].Friend_Name);
                    PMAL_FriendModel.arrayList.Add(FriendsInfo.friendsInviteData[i].Friend_Model);
					Texture2D tx = null;
					// The photo source depends on the login type: 1 reads Load_Pic.myDict and 4
					// reads MyQQData.QQPic_Dict, both keyed by Friend_FBID; for any other type no
					// photo entry is added for this inviter.
					if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
					{
						if (Load_Pic.myDict.TryGetValue(FriendsInfo.friendsInviteData[i].Friend_FBID,out tx))
						{
							PMAL_FriendPhoto.arrayList.Add(Load_Pic.myDict[FriendsInfo.friendsInviteData[i].Friend_FBID]);
						}
						else
						{
							// No cached photo for this inviter: takes a fallback texture with a
							// random key from 0 to 13, since the integer Range excludes its upper
							// bound.
							int rangeNum = UnityEngine.Random.Range(0, 14);
							PMAL_FriendPhoto.arrayList.Add(listTexture[rangeNum]);
						}
					}
					if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)
					{
						if (MyQQData.QQPic_Dict.TryGetValue(FriendsInfo.friendsInviteData[i].Friend_FBID,out tx))
						{
							Debuger.Log ("圖像來了 " + FriendsInfo.friendsInviteData[i].Friend_FBID);
							PMAL_FriendPhoto.arrayList.Add(MyQQData.QQPic_Dict[FriendsInfo.friendsInviteData[i].Friend_FBID]);
						}
						else
						{
							int rangeNum = UnityEngine.Random.Range(0, 14);
							PMAL_FriendPhoto.arrayList.Add(listTexture[rangeNum]);
						}
					}
					
					PMAL_FriendMap.arrayList.Add(FriendsInfo.friendsInviteData[i].Friend_MaxKun);
					// An empty string is added for every inviter so this list stays aligned with
					// the others.
					PMAL_ApplicationTime.arrayList.Add(string.Empty);
                }
                break;
            }
            yield return new WaitForEndOfFrame();
        }
		Debuger.Log ("通過1508");
		// Clears the shared readiness flags so the next call waits for fresh data instead of
		// refilling from the old flags.
		TALRIVIAProtocol.isPass1508=false;
		isFinish1508 = true;
		requestInviteFriendList.isOk = false;
		Load_Pic.isLoadApplicationPhotoOk = false;
    }
}
