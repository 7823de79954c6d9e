/*
 * Writes the current local time as text into storeString when the state is entered, then finishes
 * at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker
{
	[ActionCategory("zentarenAction")]
	[Tooltip(" 取 得 系 統 時 間 ")]
	public class systemDateTime : FsmStateAction
	{
		[Tooltip("Store System DateTime as a string.")]
		public FsmString storeString;
		[Tooltip("Optional format string. E.g., MM/dd/yyyy/ HH:mm")]
		public FsmString format;


		public override void Reset()
		{
			storeString = null;
			// The default pattern gives month/day/year with 24-hour time; each "/" becomes the
			// current culture's date separator.
			format = "MM/dd/yyyy HH:mm";
		}

		public override void OnEnter()
		{
			storeString.Value = System.DateTime.Now.ToString(format.Value);
			Finish();
		}
	}
}
