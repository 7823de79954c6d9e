using UnityEngine;
using HutongGames.PlayMaker;



/// <summary>
/// 類 別 必 須 是  FsmStateAction 的 子 類
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("This is test string !")]
public class actionTest : FsmStateAction
{
    /// <summary>
    /// setting ScriptLessPanel value ,自己要知道所需要傳入的變數是什麼,每個Type都有不同的類別,將所需要的參數傳回前台.
    /// use studio declaratory variable.
    /// </summary>
    #region Fsm Variable.
    [Tooltip("string tooltip")]
    [RequiredField]
    public FsmString fmsstring;
    //相當於 string 類別,傳入的檔名

    [HasFloatSlider(0, 100)]
    public FsmFloat health;
    //相當於 Float 類別的變數,

    [CheckForComponent(typeof(BoxCollider))]
    [RequiredField]
    public FsmGameObject gameObject11;
    //GameObject類別的檔名,this is gameObject name.

    [RequiredField]
    [UIHint(UIHint.Tag)]
    public FsmString stag;
    //可供任意選擇Tag;

    [UIHint(UIHint.Layer)]
    public FsmInt mint;
    //int 類別
    #endregion
    //生命週期必須存在的function:


    /// <summary>
    /// 完 成 一 個 FsmAction
    /// </summary>
    public override void OnEnter()
    {
        fmsstring = gameObject11.Value.name;

        fmsstring.Value = fmsstring + " here we go !";//test拼接
        Debuger.Log(fmsstring + " here we go !");

        health = 60f;


        stag = gameObject11.Value.tag;
        mint = 2;

        Finish();
    }

    /// <summary>
    /// 把 傳 入 的 參 數 值 給 Reset
    /// </summary>
    public override void Reset()
    {
        fmsstring = "please Input words !";
        health = 0f;
        stag = "Untagged";
    }
    //會不停進行的Function


    public override void OnUpdate()
    { }
}
