/*
 * Handles Google Play in-app purchases through a persistent singleton. primeInit subscribes to
 * GoogleIAB events and starts billing. billingSupportedEvent then queries inventory, and store
 * prices are copied into ReadData.moneychangearray. Buy looks up a product by its table number and
 * starts the purchase; on success the rewards are granted locally, a purchase record is sent to
 * the game server and the product is consumed. Each step reads what the previous one left in
 * instance fields and in the static ValueSetting.COST_NUMBER, so a purchase relies on the last
 * GetItemId call. GameAnalytics wraps TalkingDataGA calls that are skipped while
 * myLevelRecord.TD_FLAG is set, and StartFtpDownBtn raises a static flag on click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using HutongGames.PlayMaker;
using PathologicalGames;
using System.Linq;
using System;

public class CashFunction : MonoBehaviour
{
    /// <summary>
    /// Single live instance: Awake keeps the first one it sees and destroys the GameObject of any
    /// later copy.
    /// </summary>
    public static CashFunction CashFunctionObj = null;

    /// <summary>
    /// Cleared by RequstPuductList before each inventory query.
    /// </summary>
    public static List<GoogleSkuInfo> Products = new List<GoogleSkuInfo>();

    /// <summary>
    /// Billing key from ValueSetting.GetIABKey, kept so Buy can run GoogleIAB.init again when
    /// billing is not yet supported.
    /// </summary>
    private string mKey;

    /// <summary>
    /// Created in primeInit and cleared in RequstPuductList, so primeInit must run first or that
    /// Clear call meets a null list.
    /// </summary>
    List<GooglePurchase> mPurchases;

    private static int mCount = 0;

    /// <summary>
    /// Static flag set to true whenever a purchase flow ends, whether by a reward, a failure,
    /// unsupported billing or a server reply.
    /// </summary>
    public static bool mRetuenPlayMaker = false;
    //取得點了幾下
    public static bool mClickPrice = true;

    /// <summary>
    /// Set only by billingSupportedEvent; while it is false, Buy and RequstPuductList make no
    /// purchase or query call to GoogleIAB.
    /// </summary>
    public static bool mIsBillingSupport = false;

    /// <summary>
    /// The selected product, filled by GetItemId from one moneychangearray row: store id (ItemId),
    /// price (From), points (To) and bonus points (Feedback).
    /// </summary>
    private string mProductId;
    private string mCurrency;
    private double mAmount;
    private double mPoint;
    private double mFeedback;

    private string uid, serverno, flow, code, key;
    /// <summary>
    /// Record type sent by CallSave; purchaseSucceededEvent sets it to 2 before the rewards are
    /// granted.
    /// </summary>
    private int type;
    private float time;

    private bool IosCanBuy = false;

    private GameObject mMesBox;

    void Awake()
    {
        // Runs on every instance, so IS_UPDATETIME is reset even on a copy that is about to be
        // destroyed.
        ValueSetting.IS_UPDATETIME = false;
        if (CashFunctionObj != null && CashFunctionObj != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            // Surviving scene loads lets the billing callbacks keep reaching this object after the
            // scene changes.
            DontDestroyOnLoad(this.gameObject);
            CashFunctionObj = this;
        }
    }

    /// <summary>
    /// Call once: each call attaches another set of GoogleIAB handlers, and every event then runs
    /// its handler once per attachment.
    /// </summary>
    public void primeInit()
    {
        Debuger.Log("---------------------初始化 primeInit");
        FunMacro.UPDATE_SERVER_DATA = true;

        // Currency code for analytics depends on the PlayMaker global UI_Version: USD for EN, NT
        // for any other value.
        if (FsmVariables.GlobalVariables.GetFsmString("UI_Version").ToString() == "EN")
        {
            mCurrency = "USD";
        }
        else
        {
            mCurrency = "NT";
        }

        

        mPurchases = new List<GooglePurchase>();

		// GoogleIAB reports back only through these events; billingSupportedEvent is the one that
		// triggers the first inventory query.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
        mKey = ValueSetting.GetIABKey();

		GoogleIAB.enableLogging(true);
		GoogleIAB.init( mKey );
    }

    /// <summary>
    /// 查詢所有物品
    /// </summary>
    public void RequstPuductList()
    {
        Debuger.Log("查詢商品資訊");
        mPurchases.Clear();
        Products.Clear();
        
        // Without billing support nothing is queried, and the ShowPrice values keep whatever they
        // held before.
        if (mIsBillingSupport)
        {
            // Results arrive in queryInventorySucceededEvent or queryInventoryFailedEvent.
            GoogleIAB.queryInventory(ValueSetting.ProductID());
        }
        else
        {
            Debuger.Log("android isBillingSupport: " + mIsBillingSupport);
        }
    }

    /// <summary>
    /// 購買物品
    /// </summary>
    /// <param name="index"></param>
    public void Buy(string index)
    {
        Debuger.Log("購買商品");
        Debuger.Log("index : " + index);
        Debuger.Log("mIsBillingSupport : " + mIsBillingSupport);


        // Fills the product fields and COST_NUMBER; when index matches no row, they keep the
        // values from the previous call.
        GetItemId(index);

        Debuger.Log("mProductId = " + mProductId);
        Debuger.Log("mPoint = " + mPoint);
        Debuger.Log("mFeedback = " + mFeedback);
        Debuger.Log("mAmount = " + mAmount);
        Debuger.Log("ValueSetting.COST_NUMBER = " + ValueSetting.COST_NUMBER);

        // A null or empty id means there is nothing to buy, so no analytics order and no purchase
        // is started.
        if (mProductId != null && mProductId != string.Empty)
        {
            // Opens the analytics order before purchasing; purchaseSucceededEvent later reports
            // success against the same TD_ORDER.
            if (!myLevelRecord.TD_FLAG)
            {
                CallTD();
            }

            if (mIsBillingSupport)
            {
                GoogleIAB.purchaseProduct(mProductId);
            }
            else
            {
                // Billing not ready: show message 35, try GoogleIAB.init again with the stored key
                // and end the flow. A later billingSupportedEvent would then set
                // mIsBillingSupport.
                MessageBox.CreateMessageBox<int>(35);
				GoogleIAB.init(mKey);
                mRetuenPlayMaker = true;
            }
        }
    }

    /// <summary>
    /// Linear search of moneychangearray for the row whose No equals index parsed as an integer; a
    /// non-numeric index makes Convert.ToInt32 throw. Setting i to Length stops the loop at the
    /// first match. Example: index "3" against a row with No 3, From 1.99, To 100 and Feedback 10
    /// gives mAmount 1.99, mPoint 100, mFeedback 10 and, under a culture with '.' as decimal point,
    /// COST_NUMBER "1.99".
    /// </summary>
    private void GetItemId(string index)
    {
        Debuger.Log("GetItemPrice : " + index);
        for (int i = 0; i < ReadData.moneychangearray.Length; i++)
        {
            if (ReadData.moneychangearray[i].No == Convert.ToInt32(index))
            {
                mProductId = ReadData.moneychangearray[i].ItemId;
                mPoint = Convert.ToDouble(ReadData.moneychangearray[i].To);
                mFeedback = Convert.ToDouble(ReadData.moneychangearray[i].Feedback);
                mAmount = Convert.ToDouble(ReadData.moneychangearray[i].From);
                
                ValueSetting.COST_NUMBER = mAmount.ToString();
                i = ReadData.moneychangearray.Length;
            }
        }
    }

    //TD
    private void CallTD()
    {
        Debuger.Log("CallTD");
        // Order id joins the device id and the time string from
        // FunctionExtension.GetStringLongTime.
        ValueSetting.TD_ORDER = SystemInfo.deviceUniqueIdentifier + FunctionExtension.GetStringLongTime();
        Debuger.Log(ValueSetting.TD_ORDER);

        // COST_NUMBER "1.99" picks the gift-pack label with zero virtual currency. Any other price
        // is labeled with its point count and reports mPoint as the virtual currency amount.
        if (ValueSetting.COST_NUMBER == "1.99")
        {
            GameAnalytics.CashOnChargeRequest(ValueSetting.TD_ORDER, "紳士禮包", mAmount, mCurrency, 0, "GOOGLE");  
        }
        else
        {
            GameAnalytics.CashOnChargeRequest(ValueSetting.TD_ORDER, "儲值" + mPoint + "巴豆幣", mAmount, mCurrency, mPoint, "GOOGLE");  
        }
    }

    void billingSupportedEvent()
    {
        Debuger.Log("內購初始成功");
        // Setting support before querying lets RequstPuductList pass its mIsBillingSupport check.
        mIsBillingSupport = true;
        RequstPuductList();
    }
    void billingNotSupportedEvent(string error)
    {
        Debuger.Log("內購初始失敗 : " + error);
    }
    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        Debuger.Log("查詢成功");
        Debuger.Log("skus " + skus.Count);
        // For each returned SKU, find the moneychangearray row with the same ItemId and store a
        // display price without its decimal part and without a thousands comma. For example,
        // "1,290.00" becomes "1290" and "30.00" becomes "30". Setting j to Length stops at the
        // first matching row.
        for (int i = 0; i < skus.Count; i++)
        {
            for (int j = 0; j < ReadData.moneychangearray.Length; j++)
            {
				if(skus[i].productId == ReadData.moneychangearray[j].ItemId)
                {
                    string[] temp = skus[i].price.Split('.');
                    if (temp[0].IndexOf(",") != -1)
                    {
                        string[] temp3 = temp[0].Split(',');
                        ReadData.moneychangearray[j].ShowPrice = temp3[0] + temp3[1];
                    }
                    else
                    {
                        ReadData.moneychangearray[j].ShowPrice = temp[0];
                    }

                    j = ReadData.moneychangearray.Length;
                }
            }
        }

        // Signals that the ShowPrice values have changed.
        ValueSetting.UPDATE_MoneyConfig_Flag = true;
    }

    void queryInventoryFailedEvent(string error)
    {
        Debuger.Log("查詢失敗 : " + error);
    }

	private void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debuger.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}

    /// <summary>
    /// Rewards come from mPoint, mFeedback and COST_NUMBER as the last Buy left them; only the
    /// product id is taken from the purchase itself. The product is consumed after LocalCash, which
    /// lets the same product be bought again.
    /// </summary>
    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        Debuger.Log("內購購買成功 : " + purchase.productId);

        type = 2;

        // Closes the analytics order that CallTD opened in Buy.
        if (!myLevelRecord.TD_FLAG)
        {
            GameAnalytics.CashOnChargeSuccess(ValueSetting.TD_ORDER);
        }

        mProductId = purchase.productId;
        LocalCash();
		GoogleIAB.consumeProduct(mProductId);
    }

    private void purchaseFailedEvent(string error,int response)
    {
        Debuger.Log("內購購買失敗 mProductId = " + mProductId);
        // Also consumes the product that Buy selected, then ends the flow.
        GoogleIAB.consumeProduct(mProductId);
        mRetuenPlayMaker = true;
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        Debuger.Log("消耗成功");
    }

    void consumePurchaseFailedEvent(string error)
    {
        Debuger.Log("消耗失敗");
    }

    void CallSaveFile()
    {
        FunctionExtension.DeleteTxtFile(ValueSetting.CASH_RESEND);
    }

    /// <summary>
    /// 本機儲值線上不回應
    /// </summary>
    private void LocalCash()
    {
        mRetuenPlayMaker = true;
        mClickPrice = true;

        // Records when the grant happened.
        time = Time.realtimeSinceStartup;
        Debuger.Log("LocalCash = " + ValueSetting.COST_NUMBER);
        // A price of "1.99" is the gift pack: newGiftFlag is set and each newplayergiftarray entry
        // is mailed with tag "7". Any other price adds diamonds. On the user's first paid purchase
        // only, guarded by pricFlag, it also clears the bag lists and mails each firststorearray
        // entry with tag "6".
        if (ValueSetting.COST_NUMBER == "1.99") //ValueSetting.COST_NUMBER 紳士優惠
        {
            TALRIVIAProtocol.RES_NEW_GIFT = true;
            FunMacro.user.newGiftFlag = true;
            for (int i = 0; i < ReadData.newplayergiftarray.Length; i++)
            {
                FunMacro.AwardToMail(ReadData.newplayergiftarray[i].kind, ReadData.newplayergiftarray[i].AwardId, ReadData.newplayergiftarray[i].Nunber, "7");
            }
            FunMacro.UpdateUserData();
            MessageBox.CreateMessageBox<int>(81);    
        }
        else
        {
            if (!FunMacro.user.pricFlag)
            {
                ResI_Bag();
                FunMacro.user.pricFlag = true;
                for (int i = 0; i < ReadData.firststorearray.Length; i++)
                {
                    FunMacro.AwardToMail(ReadData.firststorearray[i].kind, ReadData.firststorearray[i].AwardId, ReadData.firststorearray[i].Nunber, "6");
                }
            }

            // Points plus bonus: mPoint 100 and mFeedback 10 add 110 diamonds. Convert.ToInt32
            // rounds a fractional sum to the nearest integer.
            FunMacro.user.diamond += System.Convert.ToInt32(mPoint + mFeedback);
            FunMacro.UpdateUserData();
            MessageBox.CreateMessageBox<int>(30);
        }

        // Grants are applied before the server record is sent, and they are applied whether or not
        // the socket is connected.
        CallSave();
    }

    //[紀錄購買資訊]
    private void CallSave()
    {
        Debuger.Log("1.CallSave------------");
        // The record is sent only while connected; otherwise nothing is sent or queued. The push
        // order defines the packet: player id (uint), type (ushort), price in cents (uint), points
        // (uint), then message 14-22.
        if (TALRIVIAProtocol.isConnectServer)
        {
            Debuger.Log("2.CallSave------------");
            int playerId = System.Convert.ToInt32(FunMacro.user.userId);

            // Converts the price to cents, so "1.99" becomes 199. Formatting with G7 rounds away
            // float error before parsing. A price with more than two decimals gives a non-integer
            // string, which Convert.ToInt32 rejects.
            int v = System.Convert.ToInt32((float.Parse(ValueSetting.COST_NUMBER) * 100).ToString("G7"));

            Debuger.Log("playerId : " + playerId);
            Debuger.Log("v : " + v);
            Debuger.Log("type : " + type);
            Debuger.Log("mPoint : " + mPoint);
            MonoSingleton<TALRIVIASocket>.Inst.Push<uint>(( uint )playerId);
            MonoSingleton<TALRIVIASocket>.Inst.Push<ushort>(( ushort )type);
            MonoSingleton<TALRIVIASocket>.Inst.Push<uint>( ( uint )v );
            MonoSingleton<TALRIVIASocket>.Inst.Push<uint>((uint )mPoint);

            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(( byte )14,( byte )22);
            Debuger.Log("14-22 OK");
        }
    }


    //驗證伺服器
    private IEnumerator Poster(string strUrl, string strParm)
    {
        // Coroutine that posts strParm to strUrl and appends the request and the reply, with
        // timestamps, to the CASH_RECORD file.
        Debuger.Log("Post: " + strUrl);
        Debuger.Log("strParm: " + strParm);
        FunctionExtension.CreateTxtFile("----------Start Date--------" + DateTime.Now, ValueSetting.CASH_RECORD);
        FunctionExtension.CreateTxtFile("PlayID = " + PlayerPrefs.GetString("USER_ID"), ValueSetting.CASH_RECORD);
        FunctionExtension.CreateTxtFile(strParm, ValueSetting.CASH_RECORD);

        WWW www = new WWW(strUrl, FunctionExtension.StringToByteArray(strParm));
        yield return www;

        FunctionExtension.CreateTxtFile("www.text = " + www.text, ValueSetting.CASH_RECORD);
        FunctionExtension.CreateTxtFile("----------End Date--------" + DateTime.Now, ValueSetting.CASH_RECORD);

        // A reply that is empty or starts with '<' counts as a failure.
        if (www.text == string.Empty || www.text.Substring(0, 1) == "<" || www.text == null)
        {
            ShowErrorMsg();
        }
        else
        {
            int kind = Extension.ToInt(www.text);
            // Reply code 0 deletes the resend file and shows a receipt with BILL_NO. Code 2 shows
            // message 32 and resets both flags the way success does. Codes 1, 3 and 4, and any
            // other value, show the error message.
            switch (kind)
            {
                case 0:
                    Debuger.Log("回傳購買Suscess");
                    FunctionExtension.DeleteTxtFile(ValueSetting.CASH_RESEND);
                    mRetuenPlayMaker = true;
                    mClickPrice = true;
                    // A COST_NUMBER of "1" selects the gift-pack wording and sets RES_NEW_GIFT;
                    // other prices clear the bag lists first.
                    if (ValueSetting.COST_NUMBER == "1")
                    {
                        TALRIVIAProtocol.RES_NEW_GIFT = true;
                        MessageBox.CreateMessageBox<string>(FunctionExtension.GetStringMessage(55) + "[63A8B9](" + PlayerPrefs.GetString("BILL_NO") + ")[-]" + FunctionExtension.GetStringMessage(72));
                    }
                    else
                    {
                        ResI_Bag();
                        MessageBox.CreateMessageBox<string>(FunctionExtension.GetStringMessage(47) + "[63A8B9](" + PlayerPrefs.GetString("BILL_NO") + ")[-]" + FunctionExtension.GetStringMessage(72));
                    }
                    
                    break;
                case 1:
                    Debuger.Log("1: 購買資料有誤");
                    ShowErrorMsg();
                    break;
                case 2:
                    Debuger.Log("2: 此訂單已存在");
                    mRetuenPlayMaker = true;
                    mClickPrice = true;
                    MessageBox.CreateMessageBox<int>(32);
                    break;
                case 3:
                    Debuger.Log("3: 伺服器維護中");
                    ShowErrorMsg();
                    break;
                case 4:
                    Debuger.Log("4: 儲值失敗");
                    ShowErrorMsg();
                    break;
                default:
                    Debuger.Log("kind = " + kind);
                    ShowErrorMsg();
                    break;
            }
        }
    }

    /// <summary>
    /// Ends the flow with a failure message that includes the stored BILL_NO; the text chosen
    /// depends on whether COST_NUMBER is "1".
    /// </summary>
    private void ShowErrorMsg()
    {
        mRetuenPlayMaker = true;
        if (ValueSetting.COST_NUMBER == "1")
        {
            MessageBox.CreateMessageBox<string>(FunctionExtension.GetStringMessage(69) + "[63A8B9](" + PlayerPrefs.GetString("BILL_NO") + ")[-]");
        }
        else
        {
            MessageBox.CreateMessageBox<string>(FunctionExtension.GetStringMessage(48) + "[63A8B9](" + PlayerPrefs.GetString("BILL_NO") + ")[-]");
        }
        
    }


    /// <summary>
    /// Clears every PlayMakerArrayListProxy on ValueSetting.I_Bag. The inner loop repeats the clear
    /// once per firststorearray entry, so when firststorearray is empty no list is cleared.
    /// </summary>
    private void ResI_Bag()
    {
        PlayMakerArrayListProxy[] pmal = ValueSetting.I_Bag.GetComponents<PlayMakerArrayListProxy>();
        for (int i = 0; i < pmal.Length; i++)
        {
            for (int j = 0; j < ReadData.firststorearray.Length; j++)
            {
                pmal[i].arrayList.Clear();
            }
        }
    }

}
/// <summary>
/// Static wrappers around TalkingDataGA; every call is skipped while myLevelRecord.TD_FLAG is true.
/// </summary>
public static class GameAnalytics
{

    // 账户ID
    public static TDGAAccount ACCOUNT;

    // 渠道ID
    public static string CHANNEL_ID;

    // 应用ID
    public static readonly string APP_ID = "YOUR_TALKINGDATA_APP_ID";
    
    //QQLOgin是否登入SNS
    public static bool QQLOgin;

    //是否可以登入者可以紀錄等級
    public static bool Set_Level_Flag;

    /// <summary>
    /// 初始化TalkingData
    /// </summary>
    public static void Init()
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics Init");
            // Set_Level_Flag starts false, so SetLevel does nothing until UserLoginData has
            // created ACCOUNT.
            Set_Level_Flag = false;
            CHANNEL_ID = "GOOGLE";
            // 初始化TalkingDataGA
            TalkingDataGA.OnStart(APP_ID, CHANNEL_ID);  
        }
    }

    //用戶登入紀錄 | 用SNS
    public static void UserLoginData()
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Set_Level_Flag = true;
            // The account is keyed by the device id and marked anonymous. A name and gender are
            // added only when the user has a non-empty community code.
            ACCOUNT = TDGAAccount.SetAccount(SystemInfo.deviceUniqueIdentifier);
            ACCOUNT.SetAccountType(AccountType.ANONYMOUS);
            ACCOUNT.SetLevel(PlayerPrefs.GetInt("USER_LEVEL"));

            if (FunMacro.user.communityCode != string.Empty)
            {
                UserData();
            }  
        }
    }

    //QQ注入用戶資訊
    public static void UserData()
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics UserData");
            // Relies on ACCOUNT, which only UserLoginData sets.
            ACCOUNT.SetAccountName(FunMacro.user.communityCode);
            // The two recognized sex strings map to MALE and FEMALE; any other value becomes
            // UNKNOW.
            if (ValueSetting.MyQQ.sex == "男")
            {
                ACCOUNT.SetGender(Gender.MALE);
            }
            else if (ValueSetting.MyQQ.sex == "女")
            {
                ACCOUNT.SetGender(Gender.FEMALE);
            }
            else
            {
                ACCOUNT.SetGender(Gender.UNKNOW);
            }
        }
    }

    //紀錄等級
    public static void SetLevel()
    {
        // Both checks are needed: the flag ensures UserLoginData has already set ACCOUNT.
        if (!myLevelRecord.TD_FLAG && Set_Level_Flag)
        {
            Debuger.Log("GameAnalytics SetLevel : " + PlayerPrefs.GetInt("USER_LEVEL"));
            ACCOUNT.SetLevel(PlayerPrefs.GetInt("USER_LEVEL"));
        }
    }

    //遊戲幣獎勵
    public static void Reward(double aNumber, string aReason)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics Reward");
            TDGAVirtualCurrency.OnReward(aNumber, aReason);
        }
    }

    /// <summary>
    /// 購買物
    /// </summary>
    /// <param name="aItemId">物品名称</param>
    /// <param name="aNumber">数量</param>
    /// <param name="aPrice">单价 发双钻单价为1, 先发1送1则此处单价应该输入0.5</param>
    public static void OnPurchase(string aItemId, int aNumber, double aPrice)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics OnPurchase : " + aItemId + "_" + aNumber + "_" + aPrice);
            TDGAItem.OnPurchase(aItemId, aNumber, aPrice);
        }
    }

    /// <summary>
    /// 使用物
    /// </summary>
    /// <param name="aItemId">物品名称</param>
    /// <param name="aNumber">数量</param>
    public static void Use(string aItemId, int aNumber)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics Use : " + aItemId + "_" + aNumber);
            TDGAItem.OnUse(aItemId, aNumber);
        }
    }

    /// <summary>
    /// 任務開始
    /// </summary>
    /// <param name="aMissionId"></param>
    public static void Mission(string aMissionId)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics \tMission : " + aMissionId);
            TDGAMission.OnBegin(aMissionId);
        }
    }

    /// <summary>
    /// 任務完成
    /// </summary>
    /// <param name="aMissionId"></param>
    public static void MissionCompleted(string aMissionId)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics \tMissionCompleted : " + aMissionId);
            TDGAMission.OnCompleted(aMissionId);
        }
    }

    /// <summary>
    /// 任務失敗
    /// </summary>
    /// <param name="aMissionId"></param>
    /// <param name="aCause"></param>
    public static void MissionOnFailed(string aMissionId, string aCause)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics \tMissionOnFailed : " + aMissionId + "_" + aCause);
            TDGAMission.OnFailed(aMissionId, aCause);
        }
    }

    /// <summary>
    /// 儲值下訂
    /// 在玩家付款后开发者游戏服务器调用, 上传付款信息到服务器, 服务器在验证付款成功并确定交易完成后下发奖励
    /// </summary>
    /// <param name="orderId">必填参数。充值的订单号。建议订单号由开发者游戏服务器生成，根据同一个订单号计算充值金额并按照订单计算玩家的充值次数。同一个订单号在一个游戏内只允许使用一次</param>
    /// <param name="iapId">可选参数。充值的商品ID</param>
    /// <param name="currencyAmount">必填参数。充值的金额。如果玩家没有按照货币单位购买游戏币，开发者也可以将金额参数设置为0。如果此数值小于 0，充值事件不会被记录</param>
    /// <param name="currencyType">必填参数。充值的货币类型，类型代码参考 ISO4217 标准，如人民币类型的代码就是 CNY</param>
    /// <param name="virtualCurrencyAmount">必填参数。充值游戏币数量。此数值会影响玩家的累计充值金额</param>
    /// <param name="paymentType">必填参数。充值的渠道信息（如APP_STORE、支付宝等）</param>
    public static void CashOnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics \tCashOnChargeRequest : " + orderId + "_" + iapId + "_" + currencyAmount + "_" + currencyType + "_" + virtualCurrencyAmount + "_" + paymentType);
            TDGAVirtualCurrency.OnChargeRequest(orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
    }

    /// <summary>
    /// 儲值上訂
    /// 在服务器确定付款成功并交付物品后调用, 用于统计游戏内货币有效可用数量
    /// </summary>
    /// <param name="orderId"></param>
    public static void CashOnChargeSuccess(string orderId)
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics \tCashOnChargeSuccess : " + orderId);
            TDGAVirtualCurrency.OnChargeSuccess(orderId);
        }
    }

    /// <summary>
    /// TD 結束，自动上传统计数据
    /// </summary>
    public static void Close()
    {
        if (!myLevelRecord.TD_FLAG)
        {
            Debuger.Log("GameAnalytics \tClose");
            TalkingDataGA.OnEnd();
        }
    }
}
public class StartFtpDownBtn : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag stays set after the button object is gone.
    /// </summary>
    public  static  bool    isStartFTPDownMap = false;
    void OnClick()
    {
        int myNum = 0;
        myNum+=1;

        // myNum is 1 on each click, so temp is (int)(0.1f), which is 0, and the flag below is set
        // on every click.
        int temp=(int)(myNum*0.1f);

        print("myNum:" + temp);
        if (temp == 0)
        {
            isStartFTPDownMap = true;
            print("預載20關開始");
        }
        
    }
}
