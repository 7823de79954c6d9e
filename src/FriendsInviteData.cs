/*
 * Value struct for one friend row holding rank, IDs, model, MaxKun, status ints and name.
 */
using System;

public struct FriendsInviteData {
	public int Friend_Rank;
	public int Friend_ID;
	public String Friend_FBID;
	public int Friend_Model;
	public int Friend_MaxKun;
	public int Friend_OnlineSign;
	public int Friend_TodayHasGreet;
	public String Friend_Name;
}
