/*
 * Draws two debug buttons: one erases every saved PlayerPrefs key and the save files, the other calls
 * TALRIVIASocket.Inst.DisConnect to drop the server connection.
 */
using UnityEngine;

public class deleteplayerprefStore : MonoBehaviour {

    void OnGUI()
    {
        if(GUILayout.Button("清除電腦存檔"))
        {
            PlayerPrefs.DeleteAll();
            FunMacro.DeleteLocalFile();
        }
        if (GUI.Button(new Rect(Screen.width/2, Screen.height/2 + 120, 100, 100), "自動斷線"))
        {
            TALRIVIASocket.Inst.DisConnect();
        }
    }
}
