/*
 * One friend in the friend list (15-2 and 15-5 answers): the fields of FriendsInviteData plus the
 * friend's index on the server.
 */
using System;

public struct FriendsData
{
	public int Friend_Index;
	public int Friend_Rank;
	public int Friend_ID;
	public String Friend_FBID;
	public int Friend_Model;
	public int Friend_MaxKun;
	public int Friend_OnlineSign;
	public int Friend_TodayHasGreet;
	public String Friend_Name;

	public FriendsData(int Index, int Rank, int ID, string FBID, int Model, int MaxKun, int OnlineSign, int TodayHasGreet, string Name)
	{
		Friend_Index = Index;
		Friend_Rank = Rank;
		Friend_ID = ID;
		Friend_FBID = FBID;
		Friend_Model = Model;
		Friend_MaxKun = MaxKun;
		Friend_OnlineSign = OnlineSign;
		Friend_TodayHasGreet = TodayHasGreet;
		Friend_Name = Name;
	}
}
