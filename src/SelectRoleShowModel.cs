/*
 * Maps the chosen outfit's ClientNo to its show-model table Id and stores it as the user's current
 * model, then saves. Only when the user has a non-empty communityCode and
 * FunctionExtension.CheckNet passes does it push the Id as a ushort and send message 2,4. "Yes"
 * fires either way.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Role")]
[Tooltip("通知SERVER選擇的造型")]
public class SelectRoleShowModel : FsmStateAction
{
    public FsmInt mShowModelNo;//造型角色編號
    private int count;
    private int no;
    public override void OnEnter()
    {
        Debuger.Log("SelectRoleShowModel");
        Debuger.Log("mShowModelNo = " + mShowModelNo.Value);
        SendActiveProtocol.RECEIVE_TIME = Time.realtimeSinceStartup;

        count = 0;
        TALRIVIAProtocol.SERVER_FLAG = 0;

        no = mShowModelNo.Value;
        // An unmatched number is stored and sent unchanged.
        for (int i = 0; i < ReadData.showmodelarray.Length; i++)
        {
            if (no == ReadData.showmodelarray[i].ClientNo)
            {

                no = ReadData.showmodelarray[i].Id;
                break;
            }
        }

        Debuger.Log("no = " + no);
        FunMacro.user.useModelId = no.ToString();
        FunMacro.UpdateUserData();
        // Local data is saved first, so the choice is kept even when nothing is sent.
        if (FunMacro.user.communityCode != string.Empty && FunctionExtension.CheckNet())
        {
            MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)no);
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(2, 4);
        }
        Fsm.Event("Yes");



    }



}
