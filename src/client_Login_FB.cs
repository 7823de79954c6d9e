using UnityEngine;
using System.Collections;

/*
 * The Facebook login client: once FBLoginAction has the player's Facebook user and nobody is logged in
 * yet (a logged-in guest only binds, Binding_FB), Login connects to the game server and, when the
 * server's 1-1 has come, sends login 1-1 with the Facebook account and access token (the form testLogin
 * sends). isChangeIPSite is read by myLevelRecord.ConnectGS: when set, the game server address is
 * taken from the other site.
 */
public class client_Login_FB
{
	public static bool isChangeIPSite = false;

	public static IEnumerator Login()
	{
		myLevelRecord.Current.ConnectGS();

		float deadline = Time.time + 6;
		while ( myLevelRecord.Current.loginStatus != myLevelRecord.LoginStatus.Connected )
		{
			if ( deadline < Time.time )
			{
				myLevelRecord.Current.loginStatus = myLevelRecord.LoginStatus.Error;
				yield break;
			}
			yield return null;
		}

		TALRIVIASocket.Inst.Push( myLevelRecord.appVer );
		TALRIVIASocket.Inst.Push( 0 );
		TALRIVIASocket.Inst.Push( FBLoginAction.fbID + "@fb" );
		TALRIVIASocket.Inst.Push( PlayerPrefs.GetString( "MyPassword" ) );
		TALRIVIASocket.Inst.Push( ((byte)1) );
		TALRIVIASocket.Inst.Push( ((byte)0) );
		TALRIVIASocket.Inst.Push( ((byte)1) );
		TALRIVIASocket.Inst.Push( FB.AccessToken );
		TALRIVIASocket.Inst.SendMsg( 1, 1 );
		Debuger.Log( "FB Login 1-1" );
	}
}
