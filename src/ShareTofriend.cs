/*
 * Opens the SDK's request dialog as a friend picker on click, building its options from the public
 * fields: recipient limit, excluded ids, an optional friend-type filter and named filter groups.
 * Failures are caught into status, and the dialog's answer is kept as text in lastResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ShareTofriend : MonoBehaviour
{

	// Default values
	public string FriendSelectorTitle = string.Empty;	//遊戲邀請題目
	public string FriendSelectorMessage = "Derp";	//該次邀請內容
	public string FriendSelectorData = "{}";			//數據
	public string FriendSelectorExcludeIds = string.Empty;	//排除id
	public string FriendSelectorMax = string.Empty;	//最大邀請人數
	/// <summary>
	/// 0 adds no type filter; 1 or 2 picks the matching string from FriendFilterTypes.
	/// </summary>
	private int FriendFilterSelection = 0;
	private string[] FriendFilterTypes = new string[] { "None(default)", "app_users", "app_non_users" };
	public int NumFriendFilterGroups = 0;
	private List<string> FriendFilterGroupNames = new List<string>() ;
	private List<string> FriendFilterGroupIDs = new List<string>() ;

	#region

	private string status = "Ready"; //狀態
	public string lastResponse = string.Empty;
	public string ApiQuery = string.Empty;
	private Texture2D lastResponseTexture;

	//call open area that choise the friends
	private void OnClick()
	{
		try
		{
			CallAppRequestAsFriendSelector();//生成邀請框
			status = "Friend Selector called";
		}
		catch (Exception e)
		{
			status = e.Message;
		}
	}


	//generate the window to choice friend
	private void CallAppRequestAsFriendSelector()
	{
		int? maxRecipients =null;
		// An empty limit leaves maxRecipients null; text that fails to parse writes its message to
		// status, and the dialog still opens with no limit.
		if (FriendSelectorMax != string.Empty)
		{
			try
			{
				maxRecipients = int.Parse(FriendSelectorMax);
			}
			catch (Exception e)
			{
				status = e.Message;
			}
		}

		string[] excludeIds = FriendSelectorExcludeIds == string.Empty ? null : FriendSelectorExcludeIds.Split(',');

		List<object> filters = new List<object>();

		if (FriendFilterSelection > 0)
		{
			filters.Add(FriendFilterTypes[FriendFilterSelection]);
		}

		if (NumFriendFilterGroups > 0)
		{
			// Each group pairs FriendFilterGroupNames[i] with FriendFilterGroupIDs[i] split on
			// commas, so both lists must hold at least NumFriendFilterGroups entries; with no
			// filters at all, null is passed instead of an empty list.
			for (int i = 0; i < NumFriendFilterGroups; i++)
			{
				filters.Add(
					new FBAppRequestsFilterGroup(FriendFilterGroupNames[i],
						FriendFilterGroupIDs[i].Split(',').ToList()));
			}
		}

		FB.AppRequest(
			this.FriendSelectorMessage,
			null,
			filters.Count > 0 ? filters : null,
			excludeIds,
			maxRecipients,
			this.FriendSelectorData,
			this.FriendSelectorTitle,
			this.Callback);
	}

	//回傳結果
	private void Callback(FBResult result)
	{
		// Cleared first so a text response never leaves an earlier picture in place.
		lastResponseTexture = null;
		if (!string.IsNullOrEmpty(result.Error))
		{
			lastResponse = "錯誤 Response:\n" + result.Error;
		}
		else if (this.ApiQuery.Contains("/picture"))
		{
			lastResponse = "成功回應圖片 Response:\n" + result.Text;
			lastResponseTexture = result.Texture;

		}
		else
		{
			lastResponse = "成功回應 Response:\n" + result.Text;

		}
	}

	#endregion
}
