/*
 * Starts a purchase through CashFunction for the item ID, then waits for the purchase flow to
 * report back. OnEnter clears the shared static flags before calling Buy. OnUpdate polls
 * CashFunction.mRetuenPlayMaker every frame and sends Yes once it turns true. If Buy throws, a
 * message box shows the exception and Yes is sent at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Price")]
[Tooltip("儲值付費")]
public class CallPrice : FsmStateAction
{
    [Tooltip("商品查詢ID KEY")]
    public FsmString ItemID;

    public override void OnEnter()
    {
        Debuger.Log("CallPrice");
        Debuger.Log("ItemID = " + ItemID);

        try
        {
            Debuger.Log("mClickPrice = " + CashFunction.mClickPrice);
            Debuger.Log("1.mRetuenPlayMaker = " + CashFunction.mRetuenPlayMaker);
            // Clearing the flag first stops a true value left over from an earlier purchase from
            // ending this state on its first update.
            CashFunction.mRetuenPlayMaker = false;
            CashFunction.mClickPrice = false;
            CashFunction.CashFunctionObj.Buy(ItemID.Value);
        }
        catch (System.Exception ex)
        {
            MessageBox.CreateMessageBox<string>("error : " + ex, null);
            Fsm.Event("Yes");
        }
        finally
        {

        }
    }

    public override void OnUpdate()
    {
        DoStringCompare();
    }

    void DoStringCompare()
    {
        bool mRetuenPlayMaker = CashFunction.mRetuenPlayMaker;
        if (mRetuenPlayMaker == true)
        {
            Debuger.Log("2.mRetuenPlayMaker = " + CashFunction.mRetuenPlayMaker);
            CashFunction.mRetuenPlayMaker = false;
            Fsm.Event("Yes");
        }
    }
}
