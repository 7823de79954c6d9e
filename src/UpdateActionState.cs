/*
 * For each activity row in ReadData.actiondataarray except Type 4, recomputes whether the activity
 * is open now, along with its Carry and Receive values. The results go into the OffOn, CarryOut
 * and ReceiveOut proxy lists on ValueSetting.G_BAG. The current time is FunMacro.myDate plus the
 * seconds elapsed since TALRIVIAProtocol.PLAY_GAME_TIME. OnEnter copies myDate's parts into fields
 * before calling UpDateState, which reads them.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using System;

[ActionCategory("Active")]
[Tooltip("更新目前活動狀態")]
public class UpdateActionState : FsmStateAction {
	DateTime dt,ed;
	int today_y,today_m,today_d;
	int login_h,login_min,login_sec;

	int y_s,y_e,m_s,m_e,d_s,d_e;
	
	public override void OnEnter(){
		Debuger.Log("UpdateActionState");
		// Any exception, such as an invalid date or a Week string shorter than seven characters,
		// is swallowed. The lists keep whatever was filled so far, and "Yes" still fires from
		// finally.
		try{
			today_y = FunMacro.myDate.Year;
			today_m = FunMacro.myDate.Month;
			today_d = FunMacro.myDate.Day;

			login_h = FunMacro.myDate.Hour;
			login_min = FunMacro.myDate.Minute;
			login_sec = FunMacro.myDate.Second;
			
			UpDateState();
		}catch(Exception){

		}
		finally{
			Fsm.Event("Yes");
		}
	}

	void UpDateState(){
		Debuger.Log("UpDateState");
		PlayMakerArrayListProxy[] ProArr = ValueSetting.G_BAG.gameObject.GetComponents<PlayMakerArrayListProxy>();

		for(int i = 0 ; i < ProArr.Length ; i++)
		{
			string name = ProArr[i].referenceName.ToString ();

			// Only these three lists are cleared and refilled. Other proxies on G_BAG are left
			// unchanged, because the switch has no case for them.
			if(name == "OffOn" || name == "CarryOut" || name == "ReceiveOut")
			{
				ProArr[i].arrayList.Clear();
			}
			
			for(int j = 0 ; j < ReadData.actiondataarray.Length ; j++)
			{
				// Type 4 rows are skipped for all three lists, so entry k of OffOn, CarryOut and
				// ReceiveOut refers to the same activity.
				if(ReadData.actiondataarray[j].Type != 4)
				{
					switch(name){
					case "OffOn":

						//時間
						if(ReadData.actiondataarray[j].Type == 3)
						{
							// Stored years are offsets from 2000.
							dt = new DateTime(ReadData.actiondataarray[j].St_YDate + 2000,ReadData.actiondataarray[j].St_MDate,ReadData.actiondataarray[j].St_DDate);
							ed = new DateTime(ReadData.actiondataarray[j].Ed_YDate + 2000,ReadData.actiondataarray[j].Ed_MDate,ReadData.actiondataarray[j].Ed_DDate);

							y_s = dt.Year;
							y_e = ed.Year;
							m_s = dt.Month;
							m_e = ed.Month;
							d_s = dt.Day;
							d_e = ed.Day;


							Debuger.Log("today_y :"+today_y);
							Debuger.Log("today_m :"+today_m);
							Debuger.Log("today_d :"+today_d);

							Debuger.Log("y_s :"+y_s );
							Debuger.Log("y_e :"+y_e );
							Debuger.Log("m_s :"+m_s );
							Debuger.Log("m_e :"+m_e );
							Debuger.Log("d_s :"+d_s );
							Debuger.Log("d_e :"+d_e );

							if(today_y >= y_s && today_y <= y_e)
							{
								// The daily window runs five hours from St_hDate, measured in
								// seconds of the day; St_hDate 12 gives 43200 to 61200. A login at
								// 11:50:00 (42600) plus 900 elapsed seconds gives 43500, which is
								// inside the window.
								int st_h = ReadData.actiondataarray[j].St_hDate * 3600;
								int ed_h = (ReadData.actiondataarray[j].St_hDate + 5) * 3600;
								int noew_h = login_h * 3600 + login_min * 60 + login_sec + (int)(Time.realtimeSinceStartup-TALRIVIAProtocol.PLAY_GAME_TIME);
								// In the start month of a range that spans several months, only
								// days on or after d_s qualify.
								if(today_m == m_s && m_s != m_e)
								{
									if(today_d >= d_s)
									{
										if( (st_h <= noew_h) && (noew_h < ed_h))
										{
											// DayOfWeek formatted with "d" gives its number, 0 for
											// Sunday through 6 for Saturday. That number indexes
											// the Week string, where "1" marks an open day. The
											// weekday comes from the device clock, not from
											// myDate.
											int action_week = System.Convert.ToInt32(System.DateTime.Now.DayOfWeek.ToString("d"));
											if(ReadData.actiondataarray[j].Week.Substring(action_week,1) == "1")
											{
												ProArr[i].arrayList.Add(1);
											}
											else
											{
												ProArr[i].arrayList.Add(0);
											}
										}
										else
										{
											ProArr[i].arrayList.Add(0);
										}
									}
									else
									{
										ProArr[i].arrayList.Add(0);
									}
								}
								else if(today_m == m_s && m_s == m_e)
								{
									// For a range inside one month, the day must lie between d_s
									// and d_e inclusive.
									if(today_d >= d_s && today_d <= d_e)
									{
										if( (st_h <= noew_h) && (noew_h < ed_h))
										{
											int action_week = System.Convert.ToInt32(System.DateTime.Now.DayOfWeek.ToString("d"));
											if(ReadData.actiondataarray[j].Week.Substring(action_week,1) == "1")
											{
												ProArr[i].arrayList.Add(1);
											}
											else
											{
												ProArr[i].arrayList.Add(0);
											}
										}
										else
										{
											ProArr[i].arrayList.Add(0);
										}
									}
									else
									{
										ProArr[i].arrayList.Add(0);
									}
								}
								else if(today_y * 12 + today_m > y_s * 12 + m_s && (today_y * 12 + today_m < y_e * 12 + m_e || today_m == m_e && today_d <= d_e))
								{
									// This branch is reached when today's month index
									// (year*12+month) is after the start month and either before
									// the end month or in the end month with the day at most d_e.
									// For example, with start month 3 and end month 5 in the same
									// year, month 4 passes.
									if( (st_h <= noew_h) && (noew_h < ed_h))
									{
										int action_week = System.Convert.ToInt32(System.DateTime.Now.DayOfWeek.ToString("d"));
										if(ReadData.actiondataarray[j].Week.Substring(action_week,1) == "1")
										{
											ProArr[i].arrayList.Add(1);
										}
										else
										{
											ProArr[i].arrayList.Add(0);
										}
									}
									else
									{
										ProArr[i].arrayList.Add(0);
									}
								}
								else
								{
									ProArr[i].arrayList.Add(0);
								}
							}
							else
							{
								ProArr[i].arrayList.Add(0);
							}
						}
						else
						{
							DateTime st = new DateTime(ReadData.actiondataarray[j].St_YDate + 2000,ReadData.actiondataarray[j].St_MDate,ReadData.actiondataarray[j].St_DDate,
							                           ReadData.actiondataarray[j].St_hDate,ReadData.actiondataarray[j].St_mDate,0);
							DateTime ed = new DateTime(ReadData.actiondataarray[j].Ed_YDate + 2000,ReadData.actiondataarray[j].Ed_MDate,ReadData.actiondataarray[j].Ed_DDate,
							                           ReadData.actiondataarray[j].Ed_hDate,ReadData.actiondataarray[j].Ed_mDate,0);


							// ToFileTime counts 100-nanosecond intervals, so scaling by 0.0000001
							// gives seconds. The row is open from its start, inclusive, to its
							// end, exclusive.
							long ltRow_st = Convert.ToInt64( st.ToFileTime() * 0.0000001);
							long ltRow_ed = Convert.ToInt64( ed.ToFileTime() * 0.0000001);

							long ltAndTime = Convert.ToInt64( FunMacro.myDate.ToFileTime() * 0.0000001  + (int)(Time.realtimeSinceStartup-TALRIVIAProtocol.PLAY_GAME_TIME));

							if( (ltAndTime >= ltRow_st) && (ltAndTime < ltRow_ed))
							{
								int action_week = System.Convert.ToInt32(System.DateTime.Now.DayOfWeek.ToString("d"));
								if(ReadData.actiondataarray[j].Week.Substring(action_week,1) == "1")
								{
									ProArr[i].arrayList.Add(1);
								}
								else
								{
									ProArr[i].arrayList.Add(0);
								}
							}
							else
							{
								ProArr[i].arrayList.Add(0);
							}
						}
						break;
					case "CarryOut":
						ProArr[i].arrayList.Add(ReadData.actiondataarray[j].Carry);
						break;
					case "ReceiveOut":
						//day
						if(FunMacro.action.receiveMealsId != 0)
						{
							for(int t = 0 ; t < ReadData.actiondataarray.Length ; t++)
							{
								if( (ReadData.actiondataarray[t].Type == 3) &&
								    (ReadData.actiondataarray[t].ActionField == FunMacro.action.receiveMealsId) &&
								    (ReadData.actiondataarray[t].ActId == ReadData.actiondataarray[j].ActId) )
								{	
									Debuger.Log(ReadData.actiondataarray[t].ActId);
									Debuger.Log(ReadData.actiondataarray[j].ActId);
									ReadData.actiondataarray[j].Receive = 0;
									t = ReadData.actiondataarray.Length;
								}
							}
						}

						// An ActId listed in actionReceiveFinish also forces Receive to 0. Here
						// Receive is only ever lowered, and the change is written back into
						// ReadData.
						if(FunMacro.action.actionReceiveFinish.Count > 0)
						{
							Debuger.Log(ReadData.actiondataarray[j].ActId);
							for(int a = 0 ; a < FunMacro.action.actionReceiveFinish.Count; a++)
							{
								Debuger.Log(FunMacro.action.actionReceiveFinish[a]);
								if(FunMacro.action.actionReceiveFinish[a] == ReadData.actiondataarray[j].ActId)
								{
									ReadData.actiondataarray[j].Receive = 0;
									a = FunMacro.action.actionReceiveFinish.Count;
								}
							}
						}
						Debuger.Log(ReadData.actiondataarray[j].Receive);
						ProArr[i].arrayList.Add(ReadData.actiondataarray[j].Receive);
						break;
					}
				}
			}
		}
	}//UpDateState
}
