/*
 * Small NGUI button handlers for the friend, gift and invitation screens, plus a few polling
 * helpers. Most handlers only post a named event through NotificationsManager or set a public
 * static flag that other scripts read. The accept and delete confirmation dialog is a shared state
 * machine. The row V and X icons set isAgreeSelectedToBeFriend.singleAgree or
 * isDeleInvtieFriend.singleCount, and the All buttons set countValue or delCountValue. The Confirm
 * and Cancel presses then read those flags, write YJoin.myDecision or YJoin.myDelDecision and
 * reset them. Server requests go through TALRIVIASocket by pushing arguments first and then
 * calling SendMsg with a major and a minor command number.
 */
using UnityEngine;
using System.Collections;

//=====================================

public class AskPower:MonoBehaviour 
{
  void OnClick(){Debuger.Log("1.RequestPower"); NotificationsManager.Instance.PostNotification(this,"RequestPower");}
}
//===========================================

public class AskTicket:MonoBehaviour 
{
  void OnClick(){Debuger.Log("1.AskTicket"); NotificationsManager.Instance.PostNotification(this,"AskTicket"); }
}
//===========================================

public class InviteFBFriend:MonoBehaviour 
{
  /// <summary>
  /// Set on every click and not cleared in this class, so it stays true until another script resets
  /// it.
  /// </summary>
  public   static bool isSendInvitedFBFris ;
  void OnClick()
  {
    NotificationsManager.Instance.PostNotification(this,"InviteFriToPlayGame");
    isSendInvitedFBFris = true ;
  }
}
//===============================================

public class addFBFriendsToGame:MonoBehaviour 
{
}
//===================================

public class deleFriends : MonoBehaviour 
{
  void OnClick() 
  { 
    NotificationsManager.Instance.PostNotification(this,"DeleteFriend");
    Debuger.Log("按到刪除鈕");
  }
}
//=================================

public class feedbackgivePower : MonoBehaviour 
{
   
   void OnClick(){}
}
//===============================
//========按下贈送體力鈕=============
public class givePower : MonoBehaviour 
{
  void OnClick() 
  {
    Debuger.Log("OnClick GiftChangeState");
    NotificationsManager.Instance.PostNotification(this,"GiftChangeState");
  }
}
//==========================

public class isAgreePromote: MonoBehaviour
{
  public static bool  isAgreePromt;
  void  OnClick()
  {  isAgreePromt = true;  print("按$$$$$$$$$$$$$$$$$$$");}
}
//=================================
public class isAgreeSelectedToBeFriend:MonoBehaviour 
{
  /// <summary>
  /// Found in Start on this object or a child; OnClick reads its sprite name to tell which row icon
  /// was clicked.
  /// </summary>
  UISprite Base;
  public static int mySingleCount , singleAgree;
//==========-
  void  Start ()
  {
    Base = GetComponentInChildren<UISprite>();
  }
//==================

  void OnClick()
  {
    Debuger.Log("V鈕的名稱是"+Base.spriteName);
    // Only the accept icon arms the single-accept flag; the Confirm press in isAgreeToBeFriend
    // consumes and clears it.
    if (Base.spriteName == "IconDecide")
    {
      singleAgree = 1;
      Debuger.Log("V鈕的點擊:"+singleAgree);
    }
  }
//================  
}
//=================================
//=======確認接受推薦的好友=======--

public class isAgreeToBeFriend:MonoBehaviour 
{
  UILabel  L1 ;
  /// <summary>
  /// Set to 4 by the All accept button and read as the armed state for a bulk confirm; 0 means
  /// unarmed.
  /// </summary>
  public static int countValue = 0;
//=================================
  void Start()
  {
    L1 = GetComponentInChildren<UILabel>();
  }
  //===========================
  void OnPress()
  {
    Debuger.Log("**全部同意名稱***:"+L1.text);
    // Single accept: a row V icon must have been clicked first. Confirm then reports decision 4,
    // counts the accept and disarms both flags. The label is compared in all three of its
    // spellings.
    if (isAgreeSelectedToBeFriend.singleAgree == 1)
    {
      if (L1.text == "確定"||L1.text == "确定"||L1.text =="Confirm")
      {
        YJoin.myDecision = 4;
        isAgreeSelectedToBeFriend.mySingleCount++;
        countValue =0;
        isAgreeSelectedToBeFriend.singleAgree=0;
        Debuger.Log("為單一接受後 確定鈕時");
      }
    }
    // Pressing All accept only arms countValue; the decision is written on a later Confirm press.
    // The checks below all run on one press, but the All accept and Confirm labels differ, so one
    // press never both arms and confirms.
    if (L1.text == "全部接受"||L1.text == "All accept")
    {
      Debuger.Log("全部接受 All Accept");
      countValue =4 ;
    }
    if (countValue == 4 )
    {
      if (L1.text == "確定"||L1.text == "Confirm"||L1.text == "确定")
      {
        YJoin.myDecision = 3;
        countValue = 0 ;
        Debuger.Log("全部接受 確定鈕時");
      }
    }
    // Single delete: armed by a close icon in isDeleInvtieFriend. Confirm reports delete decision
    // 1 and counts the deletion.
    if (isDeleInvtieFriend.singleCount == 1)
    {
      
      if (L1.text == "確定"||L1.text == "确定" ||L1.text =="Confirm")
      {
        isDeleInvtieFriend.myDelSingleCount++;
        isDeleInvtieFriend.singleCount = 0 ;
        YJoin.myDelDecision = 1 ;
        countValue = 0 ;
        Debuger.Log("為單一刪除後 確定鈕時");
      }
    }
      // Bulk refuse: armed to 2 by isDeleAllInvtied. Confirm reports delete decision 2 and disarms
      // it.
      if (isDeleAllInvtied.delCountValue == 2 )
      {
      if(L1.text == "確定"||L1.text == "确定" ||L1.text =="Confirm")
      {
        YJoin.myDelDecision = 2;
        countValue = 0 ;
        isDeleAllInvtied.delCountValue = 0;
        Debuger.Log("為全部拒絶後 確定鈕時");
      }
      }
    }
}
//=====================
//========增加了判斷當0時,執行取消-========--

public class isDeleAllInvtied:MonoBehaviour 
{
  UILabel  L1;
  public static int delCountValue =0;

  void  Start ()
  {
    L1 = GetComponentInChildren<UILabel>();  
  }
  //=====================

  void OnPress()
  { 
    Debuger.Log("全部拒絶鈕的name是:"+L1.text);
    // Each Cancel branch resets both YJoin decisions to 0 and clears whichever flag armed the
    // dialog: single delete, bulk refuse, single accept or bulk accept.
    if (isDeleInvtieFriend.singleCount == 1)
    {
      if (L1.text == "取消"||L1.text == "Cancel")
      {
        YJoin.myDecision = 0;
        YJoin.myDelDecision = 0 ;
        isDeleInvtieFriend.singleCount =0;
        delCountValue = 0 ;
        Debuger.Log("為單一刪除後,再按取消鈕");
      }
    }
    // The All refuse label only arms delCountValue to 2; the Confirm branch in isAgreeToBeFriend
    // acts on it.
    if (L1.text == "全部拒絶" || L1.text == "全部拒绝"||L1.text == "All refuse")
    {
      delCountValue = 2;
    }
    if (delCountValue == 2 && (L1.text == "取消"||L1.text == "Cancel"))
    {
        YJoin.myDecision = 0 ;
        YJoin.myDelDecision = 0 ;
        delCountValue =0;
      Debuger.Log("按全部拒絶後,再按取消鈕");
    }
    if (isAgreeSelectedToBeFriend.singleAgree == 1 )
    {
      if (L1.text == "取消"||L1.text  =="Cancel")
      {
        YJoin.myDecision = 0;
        YJoin.myDelDecision = 0 ;
        delCountValue = 0 ;
        isAgreeSelectedToBeFriend.singleAgree = 0 ;
        Debuger.Log("為單一邀請後, 再按取消鈕 ");
      }
    }
    if (isAgreeToBeFriend.countValue == 4 )
    {
      if (L1.text =="取消"||L1.text == "Cancel")
      {
        YJoin.myDecision = 0 ;
        YJoin.myDelDecision = 0 ;
        delCountValue = 0 ;
        isAgreeToBeFriend.countValue = 0 ;
        Debuger.Log("為按全部接受鈕後再 按取消鈕");
      }
    }
  }
 }
//=================


public class isDeleInvtieFriend : MonoBehaviour 
{
  UISprite Base ;
  public  static int myDelSingleCount , singleCount ;
//======================-
  void Start()
  {
    Base = GetComponentInChildren<UISprite>();
  }
  //---------------
  void OnClick()
  {
    // Only the close icon arms a single delete; other sprites leave singleCount unchanged.
    if (Base.spriteName == "IconClose")
    {
        singleCount = 1 ;
        Debuger.Log("** singleCount***");
    }
  }
}
//============================

public class isNextList:MonoBehaviour {
  void OnClick(){}

}
//=======================
public class isNextPromote:MonoBehaviour 
{
  public static bool nextCount ,next;
  void OnClick()
  {
    nextCount = true; 
    next = true;
    NotificationsManager.Instance.PostNotification(this,"showNext");
  }
}
//=====================
public class queryPersonInfo : MonoBehaviour 
{
  public UIInput friendID ;
  private string HintText;
  private uint FriendIDNum ;
  private bool isRefresh;
  private bool isNumeric;
  public static bool isStart;
  /// <summary>
  /// Re-parses the input on every physics step so OnClick sees the latest ID. A failed parse, such
  /// as for "abc" or "-5", sets FriendIDNum to 0. isRefresh only limits the log to the first valid
  /// entry.
  /// </summary>
  void FixedUpdate()
  {
    HintText = friendID.text ;
    isNumeric = uint.TryParse(HintText,out FriendIDNum); //若成功傳出數字，isNumeric為true
    if (isRefresh ==false && isNumeric ==true)
    {
      Debuger.Log("輸入朋友ID正確");
      isRefresh = true;
    }

  }
  void OnClick()
  {
    Debuger.Log("朋友ID是"+FriendIDNum);
    // Zero, from empty or non-numeric input, skips the 15-1 search, but requestMyFriend is posted
    // either way.
    if (FriendIDNum > 0)
    {
      // The ID is pushed as the argument before SendMsg sends command 15-1.
      MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(FriendIDNum);
      MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15,1);
      Debuger.Log("送出c 15-1:"+FriendIDNum);
      DebugManager.Inst.AddDebug("送出搜尋c15-1");

    }
    NotificationsManager.Instance.PostNotification(this,"requestMyFriend");
  }


}
//=========


public class recommendFriendsList : MonoBehaviour 
{
  /// <summary>
  /// isCount is a shared gate: true means a 15-6 request may be sent. It closes on send and reopens
  /// after 3.5 seconds in Update, so clicks within that window send nothing.
  /// </summary>
  public static bool isCount = true;
  public static int mycountnum;
  static float timeout = 0.0f;
  public  static bool isOk;
  void OnClick(){
    mycountnum = 1;
    if (isCount == true)
    {
      sendCommand();
    }
  }
  //-------------------
  void sendCommand()
  {
    // The body closes the gate on its first pass, so each call sends at most one request.
    do 
    {
      if (isCount == true)
      {
        MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15,6);
        Debuger.Log ("要求推薦好友列表 15-6");
        isCount = false;
        NotificationsManager.Instance.PostNotification(this,"requestPromote");
      }
    }while (isCount == true);
  }
  //==============
  void Update()
  {
    if (!isCount && mycountnum > 0)
    {
      // timeout is static, so one 3.5 second cooldown is shared by every instance. mycountnum > 0
      // means a click has happened.
      timeout += Time.deltaTime;
      if (timeout > 3.5f)
      { 
        Debuger.Log ("3.5秒了............");
        isCount = true ;
        timeout = 0.0f ;
      }
    }
  }
}
//===============================

public class requestFriGoodsMessageList : MonoBehaviour 
{
  void OnClick()
  {
    RemovelList();
  }
  
  void RemovelList()
  {
    Debuger.Log("RemovelList");
    // For each index queued in REMOVE_NUMBER, drops the first matching entry in
    // GET_FRIEND_ID_DATA.idx and the same position in the five parallel lists, keeping all six
    // aligned. Example: queue [7] and idx [3,7,9] remove position 1 from every list. The queue is
    // then replaced by an empty list.
    if(ValueSetting.REMOVE_NUMBER.Count > 0){
    for (int i = 0; i < ValueSetting.REMOVE_NUMBER.Count;i++)
    {
      for (int j = 0; j < ValueSetting.GET_FRIEND_ID_DATA.idx.Count;j++)
      {
        if (ValueSetting.REMOVE_NUMBER[i] == ValueSetting.GET_FRIEND_ID_DATA.idx[j])
        {
          ValueSetting.GET_FRIEND_ID_DATA.idx.RemoveAt(j);
          ValueSetting.GET_FRIEND_ID_DATA.sn.RemoveAt(j);
          ValueSetting.GET_FRIEND_ID_DATA.userId.RemoveAt(j);
          ValueSetting.GET_FRIEND_ID_DATA.messageId.RemoveAt(j);
          ValueSetting.GET_FRIEND_ID_DATA.sendDate.RemoveAt(j);
          ValueSetting.GET_FRIEND_ID_DATA.mapNo.RemoveAt(j);
          break;
        }
      }
    }
    ValueSetting.REMOVE_NUMBER =  new System.Collections.Generic.List<int>();
    }
    // showGoodsList is posted even when nothing was queued.
    NotificationsManager.Instance.PostNotification(this, "showGoodsList");
  }
}
//=============================

public class requestFriendList : MonoBehaviour {
  
  public static bool isok;
  void OnClick()
  {
    NotificationsManager.Instance.PostNotification(this,"readBoolValueFromLocal");
    NotificationsManager.Instance.PostNotification (this,"showFriendsList");
  }
  
}
//==========


public class requestInviteFriendList:MonoBehaviour 
{
 public  static int myCount;
 public static bool isOk ;
 void OnClick()
  {
    // Clears TALRIVIAProtocol.isPass1508 before each 15-8 request; myCount counts the requests.
    TALRIVIAProtocol.isPass1508 = false;
    myCount = myCount +1;
    MonoSingleton<TALRIVIASocket>.Inst.SendMsg(15,8);
    Debug.Log("要求 邀請名單列表 15-8");
    isOk = true;
    NotificationsManager.Instance.PostNotification(this,"requestInvited");
  }
}

//==========================
//=====要求已經被邀請過的 好友 名稱===

public class requestInvitedRecord:MonoBehaviour 
{
  void OnClick(){  NotificationsManager.Instance.PostNotification(this,"RemoveUnInvitableFBFriends"); }
}
//======================

public class requestLevelInfoRecord : MonoBehaviour 
{
  GameObject levelpoint;
  string thislevelpoint ;
  string  levelString ;
  bool isInitial ;
//----------------------------
  void Start ()
  {
    StartCoroutine(RankLevel());
  }
    
    //----------------------------
  IEnumerator  RankLevel ()
  { 
    // Polls once per frame. When myLevelRecord.isRanklevel is raised, it waits 0.3 s and reads the
    // selected level name from the PlayMaker globals. It acts only if that name equals this
    // object's parent name, so only the matching level point sends 4-1 and clears the flag. One
    // second later it broadcasts show01 if TALRIVIAProtocol.isEntryInfoLevel is set.
    while (true)
    {
      if (myLevelRecord.isRanklevel)
      { 
        yield return new WaitForSeconds(0.3f);
        levelpoint = HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmGameObject("LevelPoint").Value;
        levelString =  HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmString("LevelName").Value;
        thislevelpoint = gameObject.transform.parent.name ;
        if (levelString == thislevelpoint)
        { 
          int levelNum = 0; 
          Debuger.Log("顯示此物件名稱:  "+thislevelpoint+"levelpoint:"+levelpoint.name);
          levelNum = convertLevelStringToInt(levelString);
          MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>((ushort)levelNum);
          MonoSingleton<TALRIVIASocket>.Inst.SendMsg (4,1);
          Debuger.Log("c4-1 要求 "+levelNum +" 關卡紀錄");
          myLevelRecord.isRanklevel =false;
          yield return new WaitForSeconds(1f);
          if (TALRIVIAProtocol.isEntryInfoLevel ==true)
          {
            Messenger.Broadcast("show01");
          }
        }
      }
      yield return new WaitForEndOfFrame();
    }
  }
  //=================
  
  
  public  static int convertLevelStringToInt (string levelname)
  {
    // Joins the first two dash-separated parts: "3-12" gives "312" and so 312, and "1-2-3" gives
    // 12. A name without a dash throws on getres[1]; a non-numeric join yields 0.
    int result = 0;
    string[] getres = levelname.Split(new char[] {'-'});
    string resultString = getres[0]+getres[1];
    int.TryParse (resultString,out result);
    return result;
  }
  //==================-
  
  int  ConvertLevelToInt (string levelname)
  {
    // Same join, but the number is returned only if it is a multiple of 100 from 100 to 1100;
    // anything else gives 0. Example: "5-00" gives 500 and "5-01" gives 0.
    int result = 0;
    string[] getres = levelname.Split(new char[] {'-'});
    System.Text.StringBuilder stringbuilder = new System.Text.StringBuilder();
    
    for (int i = 0;i< 2;i++)
    {
      stringbuilder.Append(getres[i]);
    }
    string resultString = stringbuilder.ToString();
    Debug.Log ("resultString: "+resultString);
    int.TryParse(resultString,out result);
    for (int j = 1;j<12;j++)
    {
      if (j*100 ==result)
      {
        Debug.Log ("回傳大關卡:"+result);
        return result ;
      }
    }
    return 0 ;
  }
  //==================
  void OnMouseDown()
  {
    myLevelRecord.hasFinishRank = false ;
    Debuger.Log("點擊到關卡點");
  }
}
//---------------------------
public class getQQFriend : MonoBehaviour 
{
  /// <summary>
  /// Checks every 0.3 s until both the QQ login's needFriendList and
  /// TALRIVIAProtocol.isStartGetQQFriend are true. It then broadcasts GetQQFriend once, clears the
  /// protocol flag and ends.
  /// </summary>
  IEnumerator  Start()
  {
    while (true)
    {
      if(client_Login_QQ.needFriendList == true && TALRIVIAProtocol.isStartGetQQFriend == true)
        {
          DebugManager.Inst.AddDebug("GetQQFriend***");
          print("***************GetQQFriend***");
          Messenger.Broadcast("GetQQFriend");
          TALRIVIAProtocol.isStartGetQQFriend = false ;
          yield break ;
        }
      yield return  new WaitForSeconds(0.3f);
    }
  }
}
//=========
