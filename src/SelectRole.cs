/*
 * Maps the chosen role's ClientNo to its table Id and stores that as the user's current role, then
 * saves. When FunMacro.CheckLoginServer passes, it also pushes the Id as a ushort and sends
 * message 4,8. "Yes" fires in either case.
 */
using UnityEngine;
using HutongGames.PlayMaker;
[ActionCategory("Role")]
[Tooltip("通知SERVER選擇的角色")]
public class SelectRole : FsmStateAction
{
    public FsmInt mRoleNo;
    private int count;
    private int no;

    public override void OnEnter()
    {
        Debuger.Log("SelectRole");
        // The shared receive timestamp and server flag are reset before anything is sent.
        SendActiveProtocol.RECEIVE_TIME = Time.realtimeSinceStartup;
        count = 0;
        TALRIVIAProtocol.SERVER_FLAG = 0;
        Debuger.Log("mRoleNo = " + mRoleNo.Value);
        no = mRoleNo.Value;
        // If no ClientNo matches, no keeps the ClientNo itself, and that value is stored and sent.
        for (int i = 0; i < ReadData.rolearray.Length; i++)
        {
            if (no == ReadData.rolearray[i].ClientNo)
            {

                no = ReadData.rolearray[i].Id;
                break;
            }
        }
        Debuger.Log("no = " + no);
        FunMacro.user.useRoleId = no.ToString();
        FunMacro.UpdateUserData();
        if (FunMacro.CheckLoginServer())
        {
            MonoSingleton<TALRIVIASocket>.Inst.Push((ushort)no);
            MonoSingleton<TALRIVIASocket>.Inst.SendMsg(4, 8);
        }

        Fsm.Event("Yes");

    }
}
