/*
 * Fills a PlayMaker array proxy with textures for the buns friend display, then sets
 * TALRIVIAProtocol.SHOW_BUNS_FRIEND. Start caches every texture under Textures, keyed by load
 * index, as a fallback pool. Update calls SetPic once per trigger, raised either by the protocol
 * flags or by the two local ValueSetting flags.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class SetBunsFriendsPic : MonoBehaviour {

	public PlayMakerArrayListProxy mBunsFriendsPic;
	private Dictionary<int,Texture2D> listTexture= new Dictionary<int, Texture2D>();

	void Start () 
	{
		Object[] objects=Resources.LoadAll("Textures");
		Texture2D[] textures=new Texture2D[objects.Length];
		for(int i=0;i<objects.Length;i++)
		{
			textures[i]=(Texture2D)objects[i];
			listTexture.Add(i,textures[i]);
		}
	}
	

	/// <summary>
	/// Each trigger clears one flag so SetPic runs once per raise. The local trigger clears only
	/// SET_LOCAL_BUNS02, leaving SET_LOCAL_BUNS01 set so SetPic takes its local branch.
	/// </summary>
	void Update ()
	{
		if(TALRIVIAProtocol.TO_BUNS_FRIEND && TALRIVIAProtocol.SHOW_BUNS_PIC_FLAG && YJoin.isFinishYjoin)
		{
			TALRIVIAProtocol.TO_BUNS_FRIEND = false;
			Debuger.Log("到setPic01***");
			SetPic();
		}
		if(ValueSetting.SET_LOCAL_BUNS01 && ValueSetting.SET_LOCAL_BUNS02)
		{
			ValueSetting.SET_LOCAL_BUNS02 = false;
			Debuger.Log("到setPic02***");
			SetPic();
		}
	}
	
	void SetPic()
	{
		Debuger.Log("SetPic");
		mBunsFriendsPic.arrayList.Clear();
		
		
		if(ValueSetting.SET_LOCAL_BUNS01)
		{
			if(FunMacro.user.stageBunNum.Count>0)
			{
				for(int i=0;i<FunMacro.user.stageBunNum.Count;i++)
				{
					// Random.Range with ints excludes 14, so index runs from 0 to 13 and is padded
					// to three digits: 3 gives Textures/I003a and 12 gives Textures/I012a.
					int index=Random.Range(0,14);
					string str="Textures/";
					if(index>9)
					{
						str=str+"I0"+index.ToString()+"a";
					}
					else
					{
						str=str+"I00"+index.ToString()+"a";
					}
					
					Texture texture=Resources.Load(str,typeof(Texture)) as Texture;
					mBunsFriendsPic.arrayList.Add(texture);
				}
			}
		}
		else
		{
			Debuger.Log("給便當盒圖片:"+TALRIVIAProtocol.FRIENDS_ID.Count+"張頭圖");
			for(int i=0;i<TALRIVIAProtocol.FRIENDS_ID.Count;i++)
			{
				// Skips the player's own id. FRIENDS_ID and friendsDataList are read at the same
				// index i.
				if(TALRIVIAProtocol.FRIENDS_ID[i]==TALRIVIAProtocol.playerID)
				{
					continue;
				}
				Texture2D foundTexture = null;
				// For FB logins, the picture comes from showFriends.dictPic first, then
				// Load_Pic.myDict, then a random texture from the pool.
				if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
				{
				    if( showFriends.dictPic.TryGetValue(FriendsInfo.friendsDataList[i].Friend_FBID,out foundTexture))
				    {
					    mBunsFriendsPic.arrayList.Add (showFriends.dictPic[FriendsInfo.friendsDataList[i].Friend_FBID]);
				    }
				    else if(Load_Pic.myDict.TryGetValue(FriendsInfo.friendsDataList[i].Friend_FBID,out foundTexture))
				    {
					    mBunsFriendsPic.arrayList.Add (Load_Pic.myDict[FriendsInfo.friendsDataList[i].Friend_FBID]);

				    }
				    else
				    {
					    // The fallback indexes listTexture with keys 0 to 13, so Start must have
					    // loaded at least 14 textures.
					    int index=Random.Range(0,14);
					    mBunsFriendsPic.arrayList.Add (listTexture[index]);
	    			}
				}
				
				// Only the FB and QQ login types add a picture; under any other login type the
				// friend gets none.
				if(myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)
				{
					if( MyQQData.QQPic_Dict.TryGetValue(FriendsInfo.friendsDataList[i].Friend_FBID,out foundTexture))
					{
						DebugManager.Inst.AddDebug("找到圖片");
						mBunsFriendsPic.arrayList.Add (MyQQData.QQPic_Dict[FriendsInfo.friendsDataList[i].Friend_FBID]);
					}
					else
					{
						int index=Random.Range(0,14);
						mBunsFriendsPic.arrayList.Add (listTexture[index]);
					}
				}
			}
		}
		
		TALRIVIAProtocol.SHOW_BUNS_FRIEND = true;
	}
}
