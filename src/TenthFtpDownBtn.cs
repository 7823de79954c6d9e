/*
 * On click, stores 2 under RUN_FPT_Down and sets the static start flag.
 */
using UnityEngine;

public class TenthFtpDownBtn : MonoBehaviour
{
	public static bool isStartTenthFTPDownMap;

	private void OnClick()
	{
		PlayerPrefs.SetInt("RUN_FPT_Down", 2);
		isStartTenthFTPDownMap = true;
	}
}
