/*
 * The friend lists the server sends: friends, a search result, recommended players, invitations
 * and gift messages. Empty until the answers arrive.
 */
using System.Collections.Generic;

public static class FriendsInfo
{
	public static List<FriendsData> friendsDataList = new List<FriendsData>();
	public static FriendsSearchData[] friendsSearchData = new FriendsSearchData[0];
	public static FriendsPromoteData[] friendsPromoteData = new FriendsPromoteData[0];
	public static FriendsInviteData[] friendsInviteData = new FriendsInviteData[0];
	public static FriendsMessageData[] friendsMessageData = new FriendsMessageData[0];
}
