using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 可以將文字傳送到 NGUI 的 Text 呈現出來
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("可 以 將 文 字 傳 送 到 NGUI 的 Text 呈 現 出 來")]
public class SetTextToNGUI : FsmStateAction
{
    [CheckForComponent(typeof(UILabel))]
    [Tooltip("傳入一個文字串變數")]
    [RequiredField]
    public FsmString InputText;

    [Tooltip("指 定 一 個 UILabel 物 件")]
    public UILabel UIlabel;


    [Tooltip("指 定 同 一 個 prehab")]
    public bool everyFrame;


    public override void Reset()
    {
        InputText = string.Empty;
        UIlabel = null;

    }

    public override void OnEnter()
    {


    }


    public override void OnUpdate()
    {
        // 不 論 任 何 文 字 字 串 傳 送 到 NGUI 的 Text 顯 示 出 來
        UIlabel.text = InputText.Value;

        if (!everyFrame)
        {
            Finish();
        }

    }
}
