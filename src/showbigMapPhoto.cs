using UnityEngine;
using StructInfo;
using HutongGames.PlayMaker;

[ActionCategory("Active"), Tooltip("秀大地圖頭像")]
public class showbigMapPhoto : FsmStateAction
{//顯示大地圖我的照片

    public static bool wantShowBigMapPhoto; // 是 否 點 圖 後 要 顯 示 大 地 圖 
    public static bool isShowbigmapPhoto; // 是 否 點 圖 後 己 顯 示 大 地 圖 了 , 將 出現


    public override void OnEnter()
	{  //將預先預存大地圖做顯示
		Debuger.Log("showbigMapPhoto");
        wantShowBigMapPhoto = true;
		isShowbigmapPhoto = true;
        Fsm.Event("Yes");
	}
}
