/*
 * Logs on entry, then on the first update fires "Yes" whether or not SHOW_BUNS_FRIEND is set. When
 * the flag is set, it is cleared first.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Ticket")]
[Tooltip("顯示贈予包子門票好友")]
public class Ticket : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("Ticket");

    }

    public override void OnUpdate()
    {
        
        if (TALRIVIAProtocol.SHOW_BUNS_FRIEND)
        {
            TALRIVIAProtocol.SHOW_BUNS_FRIEND = false;
            DoStringCompare();
        }
        else
        {
            Debuger.Log("斷線也要顯示出便當箱****");
            Fsm.Event("Yes");
        }
        
        
    }


    private void DoStringCompare()
    {

        Fsm.Event("Yes");

    }


}
