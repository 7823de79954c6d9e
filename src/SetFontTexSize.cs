/*
 * OnEnter and FixBrokenWord have empty bodies, so this action changes nothing and sends no event.
 */
using UnityEngine;
using HutongGames.PlayMaker;

using DBH = DataBaseHelper;

[ActionCategory("Other")]
[Tooltip("設定使用語系字型檔")]
public class SetFontTexSize : FsmStateAction
{
    string UseLang;
    string chineseTxt;
    Font baseFont;

    public override void OnEnter()
    {

    }

    public void FixBrokenWord()
    {
    }


}
