using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 可  控 制 的  滑 動 條 顯 示
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("可 控 制 的 滑 動 條 顯 示")]
public class SetNGUI_SliderBar : FsmStateAction
{
    public UISprite uisprite;

    /// <summary>
    /// 顯 示 滑 動 條 值
    /// </summary>

    [Tooltip("顯 示 滑 動 條 值")]
    public FsmInt floatValue;
    public bool everyFrame;


    private int maxValue;


    public override void OnEnter()
    {
        maxValue = floatValue.Value;
    }


    public override void OnUpdate()
    {
        uisprite.fillAmount = (float)floatValue.Value / maxValue;

        if (!everyFrame)
        {
            Finish();
        }
    }



}
