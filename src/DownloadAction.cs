/*
 * Clears the NRMS download flag before asking GameMgr to download by the state's string, so a flag
 * left true by an earlier download cannot end the state early. It then polls every frame and
 * finishes once the flag is set.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("JalranoAction")]
[Tooltip("下載檔案用Action")]
public class DownloadAction : FsmStateAction
{
    public FsmString storeResult;
    private bool isShow = false;
    public DownloadAction()
    { }

    public override void OnEnter()
    {
        base.OnEnter();

        //先把變數關掉.
        NRMS.Inst.IsDownloadOK = false;
        //讀取AssetBundles...
        GameMgr.Inst.CheckDownload(storeResult.ToString());
        
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (TALRIVIASocket.Inst.ConnectError != (int)EConnectError.None && !isShow)
        { 
            isShow = true;
        }
        //開啟變數.
        if (NRMS.Inst.IsDownloadOK)
        {
            Finish();
        }
    }
}
