/*
 * AddDebug collects debug strings in a static list, and Start sets a green, size-26 style. The
 * Inst getter creates an instance on first use when none is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugManager : MonoBehaviour {
    #region 單例模式
    private static DebugManager instance = null;
    public static DebugManager Inst
    {
        get
        {
            if (instance == null)
            {
                instance = new DebugManager();
            }
            return instance;
        }
    }
    #endregion
    /// <summary>
    /// Static, so entries added through any instance go into one shared list.
    /// </summary>
    static List<string> mList = new List<string>();
    public GUIStyle guistyle;

    void Start()
    {
        guistyle.fontSize = 26;
        guistyle.normal.textColor = Color.green;
    }
    public void AddDebug(string Text)
    {
        mList.Add(Text);
    }
}
