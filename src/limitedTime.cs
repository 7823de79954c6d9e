/*
 * Gates a once-a-day gift by storing the day of the month under the PlayerPrefs key today and
 * setting hasOpen when the stored day differs from the current one.
 */
using UnityEngine;
using System;

public class limitedTime : MonoBehaviour 
{
public static bool hasOpen;
//------------------------

    //-----------------------------
   void OnEnable()
    {
      Debuger.Log("得到的日期: "+PlayerPrefs.GetString("today")+ "實際日期: "+DateTime.Now.ToString("dd") );
      // No stored day means a first run: it stores today and opens. The same day keeps it closed.
      // Otherwise it stores the new day, opens and sets YJoin.isUpdate.
      if (PlayerPrefs.GetString("today") == string.Empty)
      {
        Debuger.Log("沒有存檔資料");
        PlayerPrefs.SetString("today",DateTime.Now.ToString("dd"));
        Debuger.Log ("設定日期:"+DateTime.Now.ToString("dd"));
        hasOpen = true ;
      }
      else if (PlayerPrefs.GetString("today").CompareTo(DateTime.Now.ToString("dd")) == 0)
      {
        Debuger.Log("同天己贈送過, 不開放");
        hasOpen = false ;
      }
      else 
      {
              // 重新設定贈送旗標
        PlayerPrefs.SetString("today",DateTime.Now.ToString("dd"));
        Debuger.Log ("重新設定日期:"+DateTime.Now.ToString("dd"));
        hasOpen = true;
        YJoin.isUpdate = true;
      }
    }
    //------------------------
  void Update()
  {
    // Also checked every frame, so a day change while the object is enabled reopens at once; for
    // example, stored 05 and current 06.
    if(PlayerPrefs.GetString("today").CompareTo(DateTime.Now.ToString("dd")) != 0)
    {
      PlayerPrefs.SetString("today",DateTime.Now.ToString("dd"));
      Debuger.Log ("馬上重新設定日期:"+DateTime.Now.ToString("dd"));
      hasOpen = true ;
      YJoin.isUpdate = true;
    }
  }
}
