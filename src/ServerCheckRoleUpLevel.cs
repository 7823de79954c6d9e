/*
 * Applies a role level-up. It finds the table Id whose ClientNo matches the FSM string. Unless
 * ValueSetting.PUMP is set, it counts the upgrade, raises that owned role's level and deducts the
 * price. It then saves, clears PUMP, marks the purchase as successful and fires "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Role")]
[Tooltip("SERVER驗證角色升級")]
public class ServerCheckRoleUpLevel : FsmStateAction
{

    public FsmString mRoleClientNo;
    public FsmInt mRoleLv;
    public FsmInt mRoleUpLvPrice;

    int count;
    int id;
    int level;
    public override void OnEnter()
    {
        Debuger.Log("ServerCheckRoleUpLevel");
        // The shared level-up state and receive timestamp are reset on every entry.
        TALRIVIAProtocol.ROLE_UP_LV_STATE = 0;
        SendActiveProtocol.RECEIVE_TIME = Time.realtimeSinceStartup;

        count = 0;
        Debuger.Log(mRoleClientNo.Value.ToString());
        for (int i = 0; i < ReadData.rolearray.Length; i++)
        {
            // The two are compared as strings because mRoleClientNo is an FsmString; "12" matches
            // ClientNo 12, but " 12" does not.
            if (mRoleClientNo.Value.ToString() == ReadData.rolearray[i].ClientNo.ToString())
            {
                Debuger.Log(ReadData.rolearray[i].Id);
                id = ReadData.rolearray[i].Id;

                break;
            }
        }

        Debuger.Log("----------------------");
        Debuger.Log(id);
        Debuger.Log(mRoleLv.Value.ToString());
        Debuger.Log(mRoleUpLvPrice.Value.ToString());

        // While PUMP is set, the counter, level and payment are all left untouched. PUMP is
        // cleared afterwards either way, so it affects only this one entry.
        if (ValueSetting.PUMP == false)
        {
            FunMacro.user.upLvNumber++;
            for (int x = 0; x < FunMacro.role.isRoleId.Count; x++)
            {
                // Levels stop at 5: a role at level 4 becomes 5, and one already at 5 is left as
                // it is.
                if (FunMacro.role.isRoleId[x] == id && FunMacro.role.isRoleLevel[x] < 5)
                {
                    FunMacro.role.isRoleLevel[x]++;
                    level = FunMacro.role.isRoleLevel[x];
                    x = FunMacro.role.isRoleId.Count;
                    break;
                }
            }
            FunMacro.user.starGold = FunMacro.user.starGold - mRoleUpLvPrice.Value;
        }

        FunMacro.UpdateUserData();
        ValueSetting.PUMP = false;

        // Marked as a success on every path, including when PUMP skipped the upgrade.
        TALRIVIAProtocol.isBuySuccess = true;
        Fsm.Event("Yes");
    }
}
