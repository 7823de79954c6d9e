using UnityEngine;

public struct TFB_AppFriendInfo {
	public string ID;//userid
	public string Name;//username
	public Texture2D Avatar;//userPhoto
}
