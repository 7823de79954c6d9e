/*
 * Declares an action with no members of its own, so it adds nothing to the base action.
 */
using UnityEngine;
using HutongGames.PlayMaker;

[ActionCategory("zentarenAction"),Tooltip("檢查是否完成預先下載20關FTP檔")]
public class isPreloadFTPfinish : FsmStateAction {
}
