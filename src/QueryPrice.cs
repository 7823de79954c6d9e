/*
 * Requests the product list only when billing is supported and the network check passes. Yes is
 * sent afterwards in every case, including after an exception, because the event is in the finally
 * block.
 */
using UnityEngine;
using HutongGames.PlayMaker;


[ActionCategory("Price")]
[Tooltip("查詢付費清單")]
public class QueryPrice : FsmStateAction
{
    public override void OnEnter()
    {
        try
        {
            if (CashFunction.mIsBillingSupport && FunctionExtension.CheckNet())
            {
                CashFunction.CashFunctionObj.RequstPuductList();
            }
        }
        catch (System.Exception)
        {
            return;
        }
        finally
        {
            Fsm.Event("Yes");
        }
    }
}
