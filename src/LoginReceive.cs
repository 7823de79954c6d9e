/*
 * Grants the next daily login reward to mail when the stored login time differs from the current
 * one, advancing the day counter and cycle number. It then saves, opens message box 53 and fires
 * "Yes".
 */
using UnityEngine;
using HutongGames.PlayMaker;

[Tooltip("執行登入領獎")]
[ActionCategory("Active")]
public class LoginReceive : FsmStateAction
{
	private int count;
	public LoginReceive()
	{
	}

	public override void OnEnter()
	{
		// A second entry with the same inttime grants nothing.
		if(FunMacro.user.loginTime != FunMacro.inttime)
		{
			// At or past the table length, nothing is granted and loginTime stays unchanged.
			if(FunMacro.user.loginDay < ReadData.localloginawardarray.Length)
			{
				FunMacro.user.loginTime = FunMacro.inttime;
				FunMacro.user.loginDay++;
                // loginDay is raised before indexing, so counter 0 sends entry 0, with tag "9".
                FunMacro.AwardToMail(
                    ReadData.localloginawardarray[FunMacro.user.loginDay - 1].kind, 
                    ReadData.localloginawardarray[FunMacro.user.loginDay - 1].Award, 
                    ReadData.localloginawardarray[FunMacro.user.loginDay - 1].Number, "9");
				// After the last entry (e.g. length 7 and loginDay reaching 7), the day resets to
				// 0 and loginUpdateNo steps 1, 2, 3, then back to 1.
				if(FunMacro.user.loginDay == ReadData.localloginawardarray.Length) 
				{
                    if (FunMacro.user.loginUpdateNo >= 3)
					{
						FunMacro.user.loginUpdateNo = 1;
					}
					else
					{
                        FunMacro.user.loginUpdateNo ++;
					}
					FunMacro.user.loginDay = 0;
				}

            Debuger.Log(FunMacro.user.loginDay);
            Debuger.Log(FunMacro.user.loginUpdateNo);
            
			}
		}


		// Saved on every entry, even when nothing was granted.
		FunMacro.UpdateUserData();

        MessageBox.CreateMessageBox<int>(53, null);
        base.Fsm.Event("Yes");
	}

}
