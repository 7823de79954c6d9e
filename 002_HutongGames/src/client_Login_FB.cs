/*
 * Facebook login state read by myLevelRecord.ConnectGS: when set, the game server address is taken
 * from the other site.
 */
public class client_Login_FB
{
	public static bool isChangeIPSite = false;
}
