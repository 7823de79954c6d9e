/*
 * Clears the map-loaded flag, asks GameMgr to load the map named by the state's string, and
 * finishes once polling sees the flag turn true. A label that converts to a main-stage number is
 * saved in the static bigMapNum, shared by every instance.
 */
using HutongGames.PlayMaker;
using UnityEngine;
[ActionCategory("JalranoAction")]
[Tooltip("讀取地圖用Action")]
public class LoadMapAction : FsmStateAction 
{
	public FsmString storeResult;
    public static int bigMapNum; 

    public LoadMapAction()
    { }
    
    public override void OnEnter()
    {
        base.OnEnter();
        //先把變數關掉.
        NRMS.Inst.IsLoadMapOK = false;

        Debug.Log("LoadMap" + storeResult.ToString());
        //如果是輸入小關卡.會自動抓大關卡. 所以bigMapNum基本上不會變
        //讀取地圖.. 
        GameMgr.Inst.LoadMap(storeResult.ToString());
        //如果不是0 代表有改變過.. 需要重新確認大關卡
        if (convertLevelStringToInt(storeResult.ToString()) != 0)
        {
            bigMapNum = convertLevelStringToInt(storeResult.ToString());
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        //開啟變數.
        if (NRMS.Inst.IsLoadMapOK)
        {
            Finish();
        }
    }

    //把關卡字串"1-1" 轉換成 int整數類型的 "11"
    private int convertLevelStringToInt(string levelname)
    {
        int num = 0;
        string[] parts = levelname.Split('-');  //分成兩部分 讀取大關卡
        System.Text.StringBuilder tempString = new System.Text.StringBuilder();

        for (int i = 0; i < 2; i++)
        {
            tempString.Append(parts[i]);
        }
        string resultString = tempString.ToString();
        Debug.Log("resultString: " + resultString);
        bool converted = int.TryParse(resultString, out num);

        // Joins the first two dash-separated parts, and only multiples of 100 from 100 to 1100
        // count: "2-00" joins to 200 and is returned, while "1-1" joins to 11 and gives 0.
        for (int i = 1; i < 12; i++)
        {
            if (i * 100 == num)
            {
                Debug.Log("回傳大關卡:" + num);
                return num;
            }
        }
        return 0;
    }
}
