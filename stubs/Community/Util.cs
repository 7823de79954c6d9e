// Stand-in for the Facebook sample's Util helper (Graph picture path).
public static class Util
{
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string query = (width != null ? "&width=" + width : "") + (height != null ? "&height=" + height : "") + (type != null ? "&type=" + type : "");
		return "/" + facebookID + "/picture" + (query != "" ? "?" + query.Substring(1) : "");
	}
}
