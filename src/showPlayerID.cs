/*
 * Shows the player ID saved under "MyPlayID" at start. Once TALRIVIAProtocol.playerID becomes positive,
 * it replaces the label with that ID a single time, since shownPlayerID is then non-empty.
 */
using UnityEngine;

public class showPlayerID : MonoBehaviour {
	
	public UILabel uiPlayerID;
	string strHostName;
	private string shownPlayerID;
	
	void Start(){
		uiPlayerID = GetComponent<UILabel>();
		uiPlayerID.text = PlayerPrefs.GetInt("MyPlayID").ToString();
		Debuger.Log("1.MyPlayerID: "+uiPlayerID.text);
	}
	
	void Update(){
		if(TALRIVIAProtocol.playerID > 0){
			if(shownPlayerID == string.Empty || shownPlayerID == null){
				shownPlayerID = TALRIVIAProtocol.playerID.ToString();
				uiPlayerID.text = shownPlayerID;
				Debuger.Log("2.MyPlayerID: "+shownPlayerID);
			}
		}
	}
	
	/// <summary>
	/// Returns the last address in the DNS entry for the device's own host name; an empty list
	/// makes the index -1 and throws.
	/// </summary>
	private string GetIP()
    {
        strHostName = System.Net.Dns.GetHostName();  //得到本機名
        System.Net.IPHostEntry iPEntry = System.Net.Dns.GetHostEntry(strHostName);
        System.Net.IPAddress[] ipaddr = iPEntry.AddressList;  
        return ipaddr[ipaddr.Length - 1].ToString();
    }
}
