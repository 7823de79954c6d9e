/*
 * Builds paired text tables on the "CH" and "EN" objects, which are looked up while
 * SET_UIData_Flag is raised and cached in ValueSetting. Each call adds one proxy to each object,
 * then names the unnamed pair refName and fills it with each entry's tw or en text keyed by its
 * no.
 */
using UnityEngine;


public class SetUIData : MonoBehaviour {

	public static void SetUi(GetUIText[] aUiTextArray,string refName)
	{
		if (ValueSetting.SET_UIData_Flag==true) 
		{
			ValueSetting.SET_UIData_Flag=false;
			ValueSetting.mTw=GameObject.Find ("CH").gameObject;
			ValueSetting.mEn=GameObject.Find ("EN").gameObject;
		}
			
		ValueSetting.mTw.AddComponent ("PlayMakerHashTableProxy");
		ValueSetting.mEn.AddComponent ("PlayMakerHashTableProxy");
		
		PlayMakerHashTableProxy[] MTW =ValueSetting.mTw.GetComponents<PlayMakerHashTableProxy>();
		PlayMakerHashTableProxy[] MEN =ValueSetting.mEn.GetComponents<PlayMakerHashTableProxy>();
		
		for (int i = 0; i < MTW.Length; i++)
		{
			if(MTW[i].referenceName==string.Empty||MTW[i].referenceName==null)
			{
				MTW[i].referenceName=refName;
				// MEN is indexed with the position taken from MTW, so both objects must hold their
				// proxies in matching count and order.
				MEN[i].referenceName=refName;
				for (int j = 0; j < aUiTextArray.Length; j++)
				{
					MTW[i].hashTable.Add(aUiTextArray[j].no,aUiTextArray[j].tw);
					MEN[i].hashTable.Add(aUiTextArray[j].no,aUiTextArray[j].en);
				}
				
			}
			
		}
		

	}
	

}
