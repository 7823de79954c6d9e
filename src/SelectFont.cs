/*
 * Sets a UILabel's font and text from a font name held in an FSM string. On entry it checks the
 * bitmap fonts by sprite name, then the dynamic fonts by font asset name. Every match assigns that
 * font and writes the name as the label's text. Because the loops don't stop early, the last match
 * wins and a dynamic font overrides a bitmap one. The action then finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// 選擇字型.
/// </summary>
[ActionCategory("zentarenAction")]
[Tooltip("選 擇 字 型 prehab ")]
public class SelectFont : FsmStateAction
{

    public FsmString MySelectFontName;



    private string language;

    public UILabel uilabel;

    public UIFont[] uifont;

    public UIFont[] uifontDynamic;


    /// <summary>
    /// OnEnter reads the same value again, so this copy is replaced before it's used.
    /// </summary>
    public override void Awake()
    {
        language = MySelectFontName.Value;
    }



    public override void OnEnter()
    {

        language = MySelectFontName.Value;


        for (int i = 0; i < uifont.Length; i++)
        {
            if (uifont[i].spriteName == language)
            {
                uilabel.font = uifont[i];
                uilabel.text = language;
            }
        }

        //dynamic font

        for (int i = 0; i < uifontDynamic.Length; i++)
        {
            if (uifontDynamic[i].dynamicFont.name == language)
            {
                uilabel.font = uifontDynamic[i];
                uilabel.text = language;
            }
        }

        Finish();
    }


}
