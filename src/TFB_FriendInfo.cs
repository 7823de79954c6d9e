using UnityEngine;

public struct TFB_FriendInfo {
	public string ID;//userid
	public string Url;//Link
	public string Name;//username
	public Texture2D Avatar;//userPhoto
}
