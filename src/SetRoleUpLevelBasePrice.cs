/*
 * Fills the C_BAG array-list proxy named AddLevelPrice_S with the copper, silver, gold and diamond
 * prices of the first role-upgrade entry, replacing its old contents, then fires "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("Role")]
[Tooltip("設定角色升級基礎價錢(角色LV1的價錢)")]
public class SetRoleUpLevelBasePrice : FsmStateAction
{
    public override void OnEnter()
    {
        Debuger.Log("SetRoleUpLevelBasePrice");
        PlayMakerArrayListProxy[] components = ValueSetting.C_BAG.GetComponents<PlayMakerArrayListProxy>();
        // The outer loop runs once with i at 0, so only roleuparray[0], the base price, is read.
        for (int i = 0; i < 1; i++)
        {
            for (int y = 0; y < components.Length; y++)
            {
                if (components[y].referenceName == "AddLevelPrice_S")
                {
                    // The list is cleared first, so it always holds exactly these four values in
                    // this order.
                    components[y].arrayList.Clear();
                    components[y].arrayList.Add(ReadData.roleuparray[i].copper);
                    components[y].arrayList.Add(ReadData.roleuparray[i].silver);
                    components[y].arrayList.Add(ReadData.roleuparray[i].gold);
                    components[y].arrayList.Add(ReadData.roleuparray[i].diamond);
                    // The loop stops at the first proxy with that name.
                    break;
                }
            }
        }
        Fsm.Event("Yes");
    }
}
