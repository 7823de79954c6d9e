/*
 * Holds inspector-assigned PlayMaker array lists for friend IDs, names, photos and invite state.
 */
using UnityEngine;

public class NJoin : MonoBehaviour {
	public PlayMakerArrayListProxy PMAL_OtherFBID;
	public PlayMakerArrayListProxy PMAL_FriendName;
	public PlayMakerArrayListProxy PMAL_FriendPhoto;
	public PlayMakerArrayListProxy PMAL_HasFriendInvited;
	public PlayMakerArrayListProxy PMAL_SendOtherFBID;
}
