/*
 * QQ login state: when set, the QQ friend list is requested once the server has the friend data.
 */
public class client_Login_QQ
{
	public static bool needFriendList = false;
}
