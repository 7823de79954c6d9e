/*
 * Sorts the device screen into a numeric resolution style and X and Y scale ratios that layout
 * scripts read statically. It keeps one persistent instance, removes extra PlayMakerGUI objects
 * and disconnects the socket when a countdown ends. The singleton check runs before the resolution
 * table, so a duplicate that is being destroyed still rewrites the statics, with the same values
 * for the same screen.
 */
using UnityEngine;
using System.Collections;

public class machineStyleDetective : MonoBehaviour 
{
  public static machineStyleDetective current;
  public GUIStyle guiStyle;
  public static int myResolutionStyle;
  private int aChkvalue;
  public static float scaleRatioX,scaleRatioY,fixHotweenValue;
  private string versionDate ;
public static bool isForceDisConnect;
    //------------------
void Awake()
  {
      versionDate = System.DateTime.Now.ToString("MMdd");
    //------單例模式----
      if(current != null && current != this)
      {
        Object.Destroy(gameObject); 
      }
      else
      {
        Object.DontDestroyOnLoad(gameObject);
        current = this;   
      }
    //---------------
    if (Screen.width == 320 )
    {
      myResolutionStyle = 0;
      scaleRatioX = 2f ;
      scaleRatioY = 2f ;
    }
    else if (Screen.width == 480 && Screen.height == 800) //Test resolution
    {
      myResolutionStyle = 1 ;
      scaleRatioX = 1.33f;
      scaleRatioY = 1.2f ;
    }
    else if (Screen.width == 480 && Screen.height == 854)    //HTC one X 854*480 resolution
    {   
      scaleRatioX = 1.33f;
      scaleRatioY = 1.12f ;
    }
    else if (Screen.width == 540)
    {
      myResolutionStyle = 2 ;
      scaleRatioX = 1.18f ;
      scaleRatioY = 1f ;
    }
    else if (Screen.width ==552)
    {
      myResolutionStyle = 2 ;
      scaleRatioX = 1.15f ;
      scaleRatioY = 0.94f ;
    }
    else if (Screen.width == 600)
    {
      myResolutionStyle = 3 ;
      scaleRatioX = 1.06f;
      scaleRatioY = 0.93f ;
    }
    else if (Screen.width == 720 && Screen.height == 1184)
    {  Debuger.Log("這是 sony xperia 720*1184 解析度");
      myResolutionStyle = 4 ; //sony 720*1184
      scaleRatioX = 0.92f;
      scaleRatioY = 0.81f ;
    }
    else if (Screen.width == 720 && Screen.height == 1280)
    {   Debuger.Log("這是 小米/xperia z3 compact 720*1280 解析度");
      scaleRatioX = 0.92f ;
      scaleRatioY = 0.75f ;
    }
    else if (Screen.width == 800 && Screen.height == 1280)
    {
      myResolutionStyle = 5;
      scaleRatioX = 0.8f;
      scaleRatioY = 0.75f ;
    }
    else if (Screen.width == 800 && Screen.height == 1232) //samsung note2 800*1232解析度
    {
      scaleRatioX = 0.8f;
      scaleRatioY = 0.78f ;
    }
    else if (Screen.width ==1080 && Screen.height == 1920 )
    {
      Debuger.Log("這是HTC / sony xperia z3 1080*1920 解析度");
      myResolutionStyle = 6;
      scaleRatioX = 0.59f;
      scaleRatioY = 0.5f ;
    }
    else if (Screen.width ==1080 && Screen.height == 1776)
    {
    Debuger.Log("這是 sony 1080*1776 解析度");
      scaleRatioX = 0.59f; 
      scaleRatioY = 0.54f ;
    }
    else if (Screen.width == 1200 )
    {
      myResolutionStyle = 7;
      scaleRatioX = 0.53f;
      scaleRatioY = 0.5f ;
    }
    else if (Screen.width ==1020)
    {
      scaleRatioX = 0.63f;
      scaleRatioY = 0.5f ;
    }
    else if (Screen.width == 1600)
    {
      myResolutionStyle = 8 ; //相當ipad 1&2
      scaleRatioX = 0.4f;
      scaleRatioY = 0.375f ;
    }
    else if (Screen.width == 1440 )
    {
      scaleRatioX = 0.45f;
      scaleRatioY = 0.375f ;
    }
    else if (Screen.width == 1536 )
    {
      scaleRatioX = 0.41f;
      scaleRatioY = 0.468f ;
    }
    //---------------------
    else 
    {
      myResolutionStyle = 9 ;
      scaleRatioX = 1f;
      scaleRatioY = 1f ;
    }
    //===============  
  }
    //===================
  IEnumerator Start()
  {  
    CheckT = 1f ;
    while (true)
    {
      // Every 2 seconds, keeps the first PlayMakerGUI found and destroys the game objects of all
      // the others.
      PlayMakerGUI[] obj = Object.FindObjectsOfType<PlayMakerGUI>() ;
      if (obj.Length > 1 )
      {
        Debuger.Log("找到PlayMakerGUI = "+ obj.Length); 
        for (int i = 1 ;i <obj.Length ; i++ )
        {
            Object.Destroy(obj[i].gameObject);
            Debuger.Log("刪除它 ");
        } 
      }
      yield return new WaitForSeconds(2f);
    }
  }
  //=================
public float CheckT,WaitT;
void Update()
{
  // WaitT is a disconnect timer: while positive it counts down, and when it drops below zero it is
  // reset to 0 and the socket is disconnected once. Example: 0.5 at 60 fps runs out after about 30
  // frames.
  if ( WaitT > 0 )
  {
    WaitT -= Time.deltaTime;
    if (WaitT < 0)
    {
      WaitT = 0;
      Debug.Log("machine disconnect");
      MonoSingleton<TALRIVIASocket>.Inst.DisConnect();
    }
  }

}
}
