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
    List<int> resrole;
    int srole;
    int index;
    public override void OnEnter()
    {
        Debuger.Log("-----------RoleSynthesis------------------");
        Debuger.Log(mRoleNo.Value);
        Debuger.Log(mUseRole01.Value);
        Debuger.Log(mUseRole02.Value);
        resrole = new List<int>();
        index = 0;


        UpdateRoleInfo();


        Fsm.Event("Yes");
    }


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

                        srole = ReadData.rolearray[x].Id;
                        x = ReadData.rolearray.Length;
                    }
                    break;
                case 2:
                    if (ReadData.rolearray[x].ClientNo == mUseRole01.Value)
                    {
                        resrole.Add(ReadData.rolearray[x].Id);
                        x = ReadData.rolearray.Length;
                    }
                    break;
                case 3:
                    if (ReadData.rolearray[x].ClientNo == mUseRole02.Value)
                    {
                        resrole.Add(ReadData.rolearray[x].Id);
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

            Debuger.Log(srole);

            FunMacro.user.starGold = FunMacro.user.starGold - mPrice.Value;
            FunMacro.role.isRoleId.Add(srole);
            FunMacro.role.isRoleLevel.Add(1);
            for (int x = 0; x < resrole.Count; x++)
            {
                for (int y = 0; y < FunMacro.role.isRoleId.Count; y++)
                {
                    if (resrole[x] == FunMacro.role.isRoleId[y])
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
