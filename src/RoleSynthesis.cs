/*
 * Combines two owned roles into a new one. OnEnter resets the lookup state and makes one call to
 * UpdateRoleInfo. That method recurses through three lookup passes, turning each FSM ClientNo into
 * a table Id. On the last pass it charges the price, adds the new role at level 1 and resets both
 * consumed roles to level 1, then saves the user data before "Yes" fires.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;

[ActionCategory("Role")]
[Tooltip("角色合成")]
public class RoleSynthesis : FsmStateAction
{
    public FsmInt mRoleNo;
    public FsmInt mUseRole01;
    public FsmInt mUseRole02;
    public FsmInt mPrice;
    /// <summary>
    /// Table Ids of the two consumed roles, filled during passes 2 and 3 and rebuilt on every
    /// entry.
    /// </summary>
    List<int> usedRoleIds;
    int newRoleId;
    /// <summary>
    /// Pass counter for UpdateRoleInfo: pass 1 looks up mRoleNo, pass 2 mUseRole01 and pass 3
    /// mUseRole02.
    /// </summary>
    int index;
    public override void OnEnter()
    {
        Debuger.Log("-----------RoleSynthesis------------------");
        Debuger.Log(mRoleNo.Value);
        Debuger.Log(mUseRole01.Value);
        Debuger.Log(mUseRole02.Value);
        // Both are reset on each entry, so a repeated entry starts again at pass 1 with no Ids
        // left from the previous run.
        usedRoleIds = new List<int>();
        index = 0;


        UpdateRoleInfo();


        Fsm.Event("Yes");
    }


    /// <summary>
    /// Each call runs one lookup pass and then calls itself until index reaches 3, so one call from
    /// OnEnter performs all three lookups before the result is applied.
    /// </summary>
    void UpdateRoleInfo()
    {
        index++;
        for (int x = 0; x < ReadData.rolearray.Length; x++)
        {
            switch (index)
            {
                case 1:
                    if (ReadData.rolearray[x].ClientNo == mRoleNo.Value)
                    {

                        newRoleId = ReadData.rolearray[x].Id;
                        // Moving x to the end stops the scan at the first match; a break here
                        // would only leave the switch.
                        x = ReadData.rolearray.Length;
                    }
                    break;
                case 2:
                    if (ReadData.rolearray[x].ClientNo == mUseRole01.Value)
                    {
                        usedRoleIds.Add(ReadData.rolearray[x].Id);
                        x = ReadData.rolearray.Length;
                    }
                    break;
                case 3:
                    if (ReadData.rolearray[x].ClientNo == mUseRole02.Value)
                    {
                        usedRoleIds.Add(ReadData.rolearray[x].Id);
                        x = ReadData.rolearray.Length;
                    }
                    break;
            }
        }

        if (index < 3)
        {
            UpdateRoleInfo();
        }
        else
        {

            Debuger.Log(newRoleId);

            // For example, starGold 500 with a price of 200 leaves 300.
            FunMacro.user.starGold = FunMacro.user.starGold - mPrice.Value;
            FunMacro.role.isRoleId.Add(newRoleId);
            // isRoleLevel is kept parallel to isRoleId, so the new role's level 1 sits at the same
            // index as its Id.
            FunMacro.role.isRoleLevel.Add(1);
            for (int x = 0; x < usedRoleIds.Count; x++)
            {
                for (int y = 0; y < FunMacro.role.isRoleId.Count; y++)
                {
                    // Only the first entry with a matching Id is reset to level 1; the consumed
                    // roles stay in the list.
                    if (usedRoleIds[x] == FunMacro.role.isRoleId[y])
                    {

                        FunMacro.role.isRoleLevel[y] = 1;
                        y = FunMacro.role.isRoleId.Count;
                    }
                }
            }

            FunMacro.UpdateUserData();


        }
    }

}
