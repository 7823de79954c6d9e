/*
 * Click handler that raises the static isLoadInitItem flag for other scripts to read.
 */
using UnityEngine;
//-------------------

public class loadInitItem : MonoBehaviour 
{
  public static bool isLoadInitItem;
  void  OnClick()
  {
   isLoadInitItem = true; 
   Debuger.Log("啓動");
  }
}
