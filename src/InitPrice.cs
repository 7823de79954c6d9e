/*
 * Starts billing setup only when billing is not yet marked as supported and the network check
 * passes. Yes is sent in every case: the finally block still runs after the return in the catch,
 * so an exception also leads to Yes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Price")]
[Tooltip("初始化Google及Ios付費")]
public class InitPrice : FsmStateAction
{
    public override void OnEnter()
    {
        try
        {
            Debuger.Log("InitPrice");
            if (!CashFunction.mIsBillingSupport
                && FunctionExtension.CheckNet())
            {
                CashFunction.CashFunctionObj.primeInit();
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
