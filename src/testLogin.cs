/*
 * On a click, sends login message 1,1 using either a Facebook-based account or a fixed test
 * account. Both branches push the same field sequence: two ints, account name, password, three
 * bytes and a token string. They differ only in the third byte and the token. After sending, the
 * non-Facebook branch also replaces the stored myNick file with a fixed nickname.
 */
using UnityEngine;


public class testLogin : MonoBehaviour
{
    string accountName;
    string Password;
    public bool isFBLogin;
    public string teststring;

    public TFB_SelfInfo FB_SelfInfo;
    
    string accesstoken= "YOUR_FACEBOOK_ACCESS_TOKEN";
    void Start()
    {
	}

    void Update()
    {
    }

    void OnClick()
    {
        if(isFBLogin)
        {
            // The account name is FBLogin's static Facebook ID plus @fb; while fbID is still null,
            // the concatenation gives just "@fb".
            accountName = FBLogin.fbID + "@fb";
            Password = "YOUR_TEST_PASSWORD";
            TALRIVIASocket.Inst.Push<int>(1);
            TALRIVIASocket.Inst.Push<int>(0);
            TALRIVIASocket.Inst.Push<string>(accountName);
            TALRIVIASocket.Inst.Push<string>(Password);
            TALRIVIASocket.Inst.Push<byte>(1);
            TALRIVIASocket.Inst.Push<byte>(0);
            // The third byte is 1 here and paired with the access token; the other branch sends 0
            // with an empty string.
            TALRIVIASocket.Inst.Push<byte>(1);
            TALRIVIASocket.Inst.Push<string>(accesstoken);
            TALRIVIASocket.Inst.SendMsg(1, 1);
        }
        else
        {
            accountName = "YUUSWAFGWE@TTY@";
            Password = "YOUR_TEST_PASSWORD";
            TALRIVIASocket.Inst.Push<int>(1);
            TALRIVIASocket.Inst.Push<int>(0);
            TALRIVIASocket.Inst.Push<string>(accountName);
            TALRIVIASocket.Inst.Push<string>(Password);
            TALRIVIASocket.Inst.Push<byte>(1);
            TALRIVIASocket.Inst.Push<byte>(0);
            TALRIVIASocket.Inst.Push<byte>(0);
            TALRIVIASocket.Inst.Push<string>(string.Empty);
            TALRIVIASocket.Inst.SendMsg(1, 1);
            readWrite.Instance.deleteFile(Application.persistentDataPath, "myNick");
            readWrite.Instance.CreateFile<string>(Application.persistentDataPath, "myNick", "王小明"); 
        }
    }
}
