using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LitJson;
public class MyQQData : MonoBehaviour
{
    private bool flag;

    public const string QQ_Base_URL = "http://q.qlogo.cn/qqapp/QQ_APP_ID/";
    const int max_Coroutine = 3;
    [HideInInspector]
    public int count_Coroutine = 0;

    public static List<string> QQFriendList = new List<string> ();
    public static List<string> QQFriendName = new List<string> ();

    public static Dictionary<string, Texture2D> QQPic_Dict = new Dictionary<string, Texture2D> ();
    Dictionary<int, Texture2D> listTexture = new Dictionary<int, Texture2D> ();

    [HideInInspector]
    public Texture2D QQPic;
    [HideInInspector]
    public int QQFriendNum;
    private int countQQNumber;
    public static bool hasFinishYjoin = false;

    public static bool RUN_FRIST_LOGIN = false;
    public static MyQQData current;

    void Awake ()
    {
        if (current != null && current != this) {
            Destroy (this.gameObject);
        } else {
            flag = true;
            DontDestroyOnLoad (this.gameObject);
            current = this;
        }
    }

    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad (this.gameObject);
        if (FunctionExtension.CheckNet ()) {
            Messenger.AddListener ("GetQQFriend", new Callback (getQQFri));
            Messenger.MarkAsPermanent ("GetQQFriend");
        }
        Debuger.Log ("QQ_USER_ID : " + PlayerPrefs.GetString ("QQ_USER_ID"));
        if (PlayerPrefs.GetString ("QQ_USER_ID") == string.Empty || PlayerPrefs.GetString ("QQ_USER_ID") == null) {
            RUN_FRIST_LOGIN = true;
        } else {
            RUN_FRIST_LOGIN = false;
        }

        Object[] textures = Resources.LoadAll ("Textures");
        Texture2D[] TW = new Texture2D[textures.Length];

        for (int i = 0; i < textures.Length; i++) {
            TW [i] = (Texture2D)textures [i];

            listTexture.Add (i, TW [i]);
        }
    }

    void ShowMyJsonSt (string msg)
    {
        string a = msg;

        string b = a.Trim ();
        JsonData jd = JsonMapper.ToObject (msg);

        ValueSetting.MyQQ.nickName = jd ["nickName"].ToString ();
        ValueSetting.MyQQ.accessToken = jd ["accessToken"].ToString ();
        ValueSetting.MyQQ.openId = jd ["open_id"].ToString ();
        ValueSetting.MyQQ.sex = jd ["gender"].ToString ();
        ValueSetting.MyQQ.picAdder = jd ["picture"].ToString ();

        Debuger.Log ("nickName = " + ValueSetting.MyQQ.nickName);
        Debuger.Log ("open_id = " + ValueSetting.MyQQ.openId);
        Debuger.Log ("gender = " + ValueSetting.MyQQ.sex);
        Debuger.Log ("picture = " + ValueSetting.MyQQ.picAdder);
        Debuger.Log ("pf = " + ValueSetting.MyQQ.pf);
        Debuger.Log ("ip = " + ValueSetting.MyQQ.ip);
        StartCoroutine (QQMySelfTextureCallBack (ValueSetting.MyQQ.openId));
		#if UNITY_ANDROID && !UNITY_EDITOR
        FunctionExtension.CallQQFriend ();
		#endif
    }

    IEnumerator ShowFriendJsonSt (string msg)
    {
        int temp = 0;
        Debuger.Log ("1.QQ朋友的訊息資料 " + msg);

        if (msg != string.Empty) {
            ValueSetting.LOGIN_QQ_FLAG = 1;
            ValueSetting.QQ_FRIEND_JSON = msg;
            JsonData qq = JsonMapper.ToObject (msg);
            QQFriendNum = qq.Count;
            Debuger.Log ("2.QQ朋友的訊息長度 " + qq.Count);
            QQFriendList.Clear ();
            QQFriendName.Clear ();
            for (int i = 0; i < qq.Count; i++) {
                Debuger.Log ("朋友 nickName :" + qq [i] ["nickName"]);
                Debuger.Log ("openID: " + qq [i] ["openId"]);
                Debuger.Log ("picAddr: " + qq [i] ["picture"]);
                //因為我是重新設定論次的好友數,所以要設定重新設定List
                string openid = qq [i] ["openId"].ToString ();
                string friendName = qq [i] ["nickName"].ToString ();
                QQFriendList.Add (openid);
                QQFriendName.Add (friendName);
                Debuger.Log ("列表的openID : " + QQFriendList [i] + " " + QQFriendName [i]);
            }

            for (int i = 0; i < qq.Count; i++) {
                while (count_Coroutine > max_Coroutine) {
                    yield return null;
                }
                string openid = qq [i] ["openId"].ToString ();
                StartCoroutine (QQTextureCallBack (openid));
                count_Coroutine++;
                yield return new WaitForSeconds (0.1f);
            }
        } else if (msg == string.Empty || msg == null) {
            ValueSetting.LOGIN_QQ_FLAG = 1;
            QQFriendNum = 0;
            QQFriendList.Clear ();
            QQFriendName.Clear ();
        }

    }

    IEnumerator QQMySelfTextureCallBack (string QQ_ID)
    {
        StringBuilder sb = new StringBuilder ();
        sb.Append (QQ_Base_URL);
        sb.Append (QQ_ID);
        sb.Append ("/100");
        string post_url = sb.ToString ();
        Debuger.Log ("進入QQ 本人WWW下載" + post_url);
        WWW WebItem = new WWW (post_url);
        yield return WebItem;
        QQPic = null;
        if (WebItem != null && WebItem.texture != null) {
            Texture2D tex = WebItem.texture;
            if (tex != null) {
                QQPic = tex;
            }
        }
        if (QQPic != null) {
            QQPic_Dict.Remove (QQ_ID);
            QQPic_Dict.Add (QQ_ID, QQPic);
            Debuger.Log ("MyQQdata本人加入QQ頭像字典openID 是: " + QQ_ID);
        } else {
            int rangeNum = Random.Range (0, 14);
            QQPic_Dict.Remove (QQ_ID);
            QQPic_Dict.Add (QQ_ID, listTexture [rangeNum]);
        }
    }

    IEnumerator QQTextureCallBack (string QQ_ID)
    {
        StringBuilder sb = new StringBuilder ();
        sb.Append (QQ_Base_URL);
        sb.Append (QQ_ID);
        sb.Append ("/100");
        string post_url = sb.ToString ();
        Debuger.Log ("MyQQdata進入QQ朋友 WWW下載" + post_url);
        WWW WebItem = new WWW (post_url);
        yield return WebItem;
        QQPic = null;
        count_Coroutine--;
        if (WebItem != null && WebItem.texture != null) {
            Texture2D tex = WebItem.texture;
            if (tex != null) {
                QQPic = tex;
            }
        }
        if (QQPic != null) {
            QQPic_Dict.Remove (QQ_ID);
            QQPic_Dict.Add (QQ_ID, QQPic);
            Debuger.Log ("MyQQdata加入QQ頭像字典openID 是: " + QQ_ID);
        }
    }

    void getQQFri ()
    {
        StartCoroutine (getQQFriends ());
    }

    IEnumerator getQQFriends ()
    {

        print ("IEnumerator getQQFriends*********");
        yield return new WaitForSeconds(1.5f);
        string[] delFBID=new string[0];
        string[] tempString = new string[0];
        if(readWrite.Instance.LoadFile(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File)!=null)
        {
            delFBID=(string[])readWrite.Instance.LoadFile(Application.persistentDataPath, TALRIVIAProtocol.DontFBID_File).ToArray(typeof(string));
            for (int i = 0; i < delFBID.Length; i++)
                Debuger.Log("delFBID:" + delFBID[i]);
            int sendNum = QQFriendList.Count(s => !delFBID.Contains(s));
            MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)sendNum);
            Debuger.Log("15,21的好友人數有刪好友時 剩 :" + sendNum);
        }
        else
        {
            delFBID = new string[0];
            MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)QQFriendNum);
            Debuger.Log("15,21的好友人數 :" + QQFriendNum);
            DebugManager.Inst.AddDebug("15,21的好友人數 :" + QQFriendNum);
        }
        for (int i = 0; i < QQFriendList.Count; i++)
        {
            if (delFBID.Length>0)
            {
                for (int j = 0; j < delFBID.Length; j++)
                {
                    if (QQFriendList[i] == delFBID[j])
                    {
                        Debuger.Log("匹配不自動加FBID為好友是:" + delFBID[j]);
                        break;
                    }
                    else if (j == delFBID.Length - 1)
                    {
                        MonoSingleton<TALRIVIASocket>.Inst.Push(QQFriendList[i]);
                        Debuger.Log("匹配不自動後 其餘的 ID[" + i + " ]是: " + QQFriendList[i]);
                    }

                }
            }
            else
            {
                MonoSingleton<TALRIVIASocket>.Inst.Push(QQFriendList[i]);
                Debuger.Log(" ID[" + i + " ]是: " + QQFriendList[i]);
            }

        }
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 21);
        yield return new WaitForSeconds(0.5f);
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15, 5);
        Debuger.Log("要求QQ好友列表 (15,5)");
        DebugManager.Inst.AddDebug("要求QQ好友列表 (15,5)");
    }
    public static bool hasOnlyQQFriend = false;
    public void filterQQID()
    {
        print("***************************************filterQQID");
        int i = 0;
        int qqFriendCount = 0;

        if (TALRIVIAProtocol.AllFriendNub==0)
            return;
        else
        for (i = 0; i < (int)TALRIVIAProtocol.AllFriendNub; i++)
        {
            if (QQFriendList.Count(s => s == FriendsInfo.friendsDataList[i].Friend_FBID) >= 1)
            {
                qqFriendCount+=1;
                Debuger.Log("**篩選結果Linq:有單純的QQ好友" + qqFriendCount+"人 "+FriendsInfo.friendsDataList[i].Friend_FBID);
            }

        }
        if (TALRIVIAProtocol.AllFriendNub == qqFriendCount)
        {
            hasOnlyQQFriend = true;
        }
    }
}
