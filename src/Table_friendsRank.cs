/*
 * Once YJoin finishes, lists the names and photos of friends whose furthest level, formatted
 * "NN-NN", equals this object's grandparent name, for the map's avatars. Photos come from the
 * Facebook or QQ picture dictionaries, with a random texture as the fallback, and
 * isShowBigMapPhoto is set at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Table_friendsRank : MonoBehaviour
{
	public PlayMakerArrayListProxy PMAL_RankNames;

	private string[] playerName;

	public PlayMakerArrayListProxy PMAL_RankPhoto;

	private Texture2D[] playerPhoto;

	private string parentName;

	public bool isShowBigMapPhoto;

	private Dictionary<int, Texture2D> listTexture = new Dictionary<int, Texture2D>();

	private void Start()
	{
		Object[] objects = Resources.LoadAll("Textures");
		Texture2D[] textures = new Texture2D[objects.Length];
		for (int i = 0; i < objects.Length; i++)
		{
			textures[i] = (Texture2D)objects[i];
			listTexture.Add(i, textures[i]);
		}
		StartCoroutine(showBigLeveLMapRank());
	}

	private IEnumerator showBigLeveLMapRank()
	{
		TALRIVIAProtocol.SHOW_BUNS_PIC_FLAG = true;
		Dictionary<int, string> levelNameStr = new Dictionary<int, string>();
		parentName = transform.parent.parent.name;
		if (PMAL_RankNames.arrayList.Count != 0)
		{
			PMAL_RankNames.arrayList.Clear();
			PMAL_RankPhoto.arrayList.Clear();
		}
		// Yielding a value only waits one frame per check.
		while (!YJoin.isFinishYjoin)
		{
			yield return true;
		}
		for (int i = 0; i < FriendsInfo.friendsDataList.Count; i++)
		{
			levelNameStr.Add(i, ConvertNumToStringLevel(FriendsInfo.friendsDataList[i].Friend_MaxKun));
			// Friends are added in the order of friendsDataList.
			if (parentName == levelNameStr[i])
			{
				Debuger.Log("****顯示出大地圖頭像了parentName****" + parentName + " " + FriendsInfo.friendsDataList[i].Friend_Name);
				PMAL_RankNames.arrayList.Add(FriendsInfo.friendsDataList[i].Friend_Name);
				Texture2D tx = null;
				if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.FB_Type)
				{
					if (showFriends.dictPic.TryGetValue(FriendsInfo.friendsDataList[i].Friend_FBID, out tx))
					{
						PMAL_RankPhoto.arrayList.Add(showFriends.dictPic[FriendsInfo.friendsDataList[i].Friend_FBID]);
					}
					else if (Load_Pic.myDict.TryGetValue(FriendsInfo.friendsDataList[i].Friend_FBID, out tx))
					{
						PMAL_RankPhoto.arrayList.Add(Load_Pic.myDict[FriendsInfo.friendsDataList[i].Friend_FBID]);
					}
					else
					{
						int rangeNum = Random.Range(0, 14);
						PMAL_RankPhoto.arrayList.Add(listTexture[rangeNum]);
					}
				}
				// Only Facebook and QQ logins add a photo; under any other login type the name is
				// added without one.
				if (myLevelRecord.loginTypeNum == (int)myLevelRecord.LoginType.QQ_Type)
				{
					if (MyQQData.QQPic_Dict.TryGetValue(FriendsInfo.friendsDataList[i].Friend_FBID, out tx))
					{
						PMAL_RankPhoto.arrayList.Add(MyQQData.QQPic_Dict[FriendsInfo.friendsDataList[i].Friend_FBID]);
					}
					else
					{
						int rangeNum = Random.Range(0, 14);
						PMAL_RankPhoto.arrayList.Add(listTexture[rangeNum]);
					}
				}
				Debuger.Log(FriendsInfo.friendsDataList[i].Friend_Name + " 所在關卡:" + ConvertNumToStringLevel(FriendsInfo.friendsDataList[i].Friend_MaxKun));
			}
		}
		isShowBigMapPhoto = true;
	}

	/// <summary>
	/// Pads to four digits and inserts a dash after the second: 103 becomes "0103" and then
	/// "01-03". A value of 12345 gives "12-345".
	/// </summary>
	private string ConvertNumToStringLevel(int levelNum)
	{
		string text = levelNum.ToString("0000");
		text = text.Insert(2, "-");
		return text;
	}
}
