/*
 * A PlayMaker action that prices and settles one purchase when its state is entered, choosing a
 * branch from the decimal digits of mClientNo. Numbers with neither "32" nor "4002" take the
 * desk-shop lookup, where 9999, 4999, 4003, 4004 and 5004 get their own handling. Numbers with
 * "32" look up a show model, and numbers with "4002" map 40020–40025 to fixed server ids. The
 * branches fill itemid, pricetype, the wallet balance and the price from ReadData's tables and the
 * FSM globals. The shared tail then logs analytics, charges FunMacro.user and fires "Yes", or
 * fires "Not" when NOT_BUY is set.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Consume")]
[Tooltip("花費金幣購買")]
public class BuyItems : FsmStateAction{
	
	/// <summary>
	/// Read both as a number for exact matches and as decimal text for the substring tests that
	/// pick the branch.
	/// </summary>
	public FsmInt mClientNo;
	/// <summary>
	/// Read only by the 4004 branch, where it becomes the silver price.
	/// </summary>
	public FsmInt mBunsPrice;

	/// <summary>
	/// Starts as a client-side item id during the lookup and is overwritten with the matched shop
	/// row's ServerId. The name lookup and the settle step compare against that final value.
	/// </summary>
	private int itemid;
	/// <summary>
	/// Types 1 and 3 settle against diamonds below; any other type settles against starGold.
	/// </summary>
	private int pricetype;
	private int pricetotalnumber;
	private int pricesubnumber;
	/// <summary>
	/// number is the quantity used to work out the unit price for analytics; subnumber reports a
	/// Use only when it is 1 or more.
	/// </summary>
	private int number;
	private int subnumber;
	private int mapno;

	/// <summary>
	/// Set only when 9999 finds the energy limit already at 20; it turns the whole settle step into
	/// a "Not" event.
	/// </summary>
	private bool NOT_BUY;

	private int count;
	/// <summary>
	/// Set only by the show-model branch, so the settle step adds the model instead of applying an
	/// item effect.
	/// </summary>
	private bool mBuyModel;
	private int clientno;
	
	private int modelId;
	public override void OnEnter(){
		Debuger.Log("BuyItems");
		Debuger.Log("mClientNo = " + mClientNo);
		// These protocol flags are reset on every entry so that state left by an earlier purchase
		// does not steer this one; the star-money branch sets BUY_STAR_MONEY again.
		TALRIVIAProtocol.NOT_BOX_MESSAGE = true;
		TALRIVIAProtocol.BUY_STATE = 0;
		TALRIVIAProtocol.BUY_STAR_MONEY = false;
		SendActiveProtocol.RECEIVE_TIME = Time.realtimeSinceStartup;

		count = 0;
		NOT_BUY = false;
		mBuyModel = false;

		//桌面商店
		if (mClientNo.Value.ToString().IndexOf("32") == -1&&mClientNo.Value.ToString().IndexOf("4002") == -1) {
			if(mClientNo.Value != 9999){
				// 4999 reads the shop row for ItemId 104 directly. Price01 (gold) is used when
				// positive, otherwise Price02 (silver), and the loop stops at the first row with
				// that id.
				if(mClientNo.Value == 4999){
					number = 1;
					subnumber = number;
					for(int i = 0; i < ReadData.shoparray.Length; i++){
						if(ReadData.shoparray[i].ItemId == 104){
							if(ReadData.shoparray[i].Price01 > 0){
								itemid = ReadData.shoparray[i].ServerId;
								pricetype = ReadData.shoparray[i].Type01;
								pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_GNub").Value;
								Debuger.Log("1.pricetotalnumber = " + pricetotalnumber);
								pricesubnumber = ReadData.shoparray[i].Price01;
							}else if(ReadData.shoparray[i].Price02 > 0){
								itemid = ReadData.shoparray[i].ServerId;
								pricetype = ReadData.shoparray[i].Type02;
								pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_SNub").Value;
								pricesubnumber = ReadData.shoparray[i].Price02;
							}
							break;
						}
					}
				}else{
					number = 1;
					subnumber = number;
					// A two-step lookup: the client number finds an itemarray row, its ItemId
					// finds the shop row, and that row's ServerId replaces itemid.
					for(int j = 0; j < ReadData.itemarray.Length; j++){
						if(ReadData.itemarray[j].ClientNo ==  Convert.ToInt32(mClientNo.Value)){
							itemid = ReadData.itemarray[j].ItemId;
							for(int i = 0; i < ReadData.shoparray.Length; i++){
								if(itemid == ReadData.shoparray[i].ItemId){
									if(ReadData.shoparray[i].Price01 > 0){
										itemid = ReadData.shoparray[i].ServerId;
										pricetype = ReadData.shoparray[i].Type01;
										pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_GNub").Value;
										Debuger.Log("1.pricetotalnumber = " + pricetotalnumber);
										pricesubnumber = ReadData.shoparray[i].Price01;
									}else if(ReadData.shoparray[i].Price02 > 0){
										itemid = ReadData.shoparray[i].ServerId;
										pricetype = ReadData.shoparray[i].Type02;
										pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_SNub").Value;
										pricesubnumber = ReadData.shoparray[i].Price02;
									}
									break;
								}
							}
							break;
						}
					}

					//買體力、星星、銀幣
					if(Convert.ToInt32(mClientNo.Value) == 4003){
						int limitEnergy = FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value;
						int energy = FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value;
						number = limitEnergy - energy;
						subnumber = 0;
						pricesubnumber = number * pricesubnumber;
					}else if(Convert.ToInt32(mClientNo.Value) == 4004){
						pricetype = 2;
						pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_SNub").Value;
						pricesubnumber = Convert.ToInt32(mBunsPrice.Value);
						int currentMapNub = FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value;
						int length = currentMapNub.ToString().Length;
						if(length == 4){
							currentMapNub = FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value;
							currentMapNub = Convert.ToInt32(currentMapNub.ToString().Substring(0,2));
						}else{
							currentMapNub = FsmVariables.GlobalVariables.GetFsmInt("Level_Nub").Value;
							currentMapNub = Convert.ToInt32(currentMapNub.ToString().Substring(0,1));						
						}
						Debuger.Log(currentMapNub);
						number = pricesubnumber/(currentMapNub*2);
						subnumber = number;
						mapno = currentMapNub;
					}else if(Convert.ToInt32(mClientNo.Value) == 5004 && myLevelRecord.UPDATE_MY_MONEY){
						myLevelRecord.UPDATE_MY_MONEY = false;
						pricetotalnumber = myLevelRecord.G_MoneyNum;
					}
				}
			}else{
				// 9999 buys five units and picks item 101, 102 or 103 for energy limits 5, 10 or
				// 15. Limit 20 sets NOT_BUY, and any other limit leaves itemid unchanged.
				number = 5;
				subnumber = number;
				int mLimitEnergy = FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value;
				switch(mLimitEnergy){
				case 5:
					itemid = 101;
					break;
				case 10:
					itemid = 102;
					break;
				case 15:
					itemid = 103;
					break;
				case 20:
					//已滿(∵ )終於滿了~慌啥
					NOT_BUY = true;
					break;
				}
				
				// This lookup uses only Price01 and Type01, with no silver fallback.
				for(int i = 0; i < ReadData.shoparray.Length; i++){
					if(itemid == ReadData.shoparray[i].ItemId){
						itemid = ReadData.shoparray[i].ServerId;
						pricetype = ReadData.shoparray[i].Type01;
						pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_GNub").Value;
						pricesubnumber = ReadData.shoparray[i].Price01;
						break;
					}
				}
			}
		}

		//商城商店
		if (mClientNo.Value.ToString().IndexOf("32") != -1 && mClientNo.Value.ToString().IndexOf("4002") == -1) {
			number = 1;
			subnumber = 0;
			for(int i = 0; i < ReadData.showmodelarray.Length; i++){
				if(Convert.ToInt32(mClientNo.Value) == ReadData.showmodelarray[i].ClientNo){
					// Shop item ids for models are the model Id plus 200. modelId keeps that shop
					// ItemId so the settle step can subtract 200 to get the model Id back.
					itemid = ReadData.showmodelarray[i].Id + 200;
					for(int j = 0; j < ReadData.shoparray.Length; j++){
						if(ReadData.shoparray[j].ItemId == ReadData.showmodelarray[i].Id + 200){
							mBuyModel = true;
							modelId = ReadData.shoparray[j].ItemId;
							itemid = ReadData.shoparray[j].ServerId;
							pricetype = ReadData.shoparray[j].Type01;
							pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_GNub").Value;
							pricesubnumber = ReadData.shoparray[j].Price01;
							// Setting both indexes to their lengths ends both loops after the
							// first matching shop row.
							i = ReadData.showmodelarray.Length;
							j = ReadData.shoparray.Length;
						}
					}

				}
			}
		}

		//星幣商店
		if(mClientNo.Value.ToString().IndexOf("4002") != -1){
			// With this flag set, a type 1 or 3 price only opens the exchange box later and
			// deducts nothing here.
			TALRIVIAProtocol.BUY_STAR_MONEY = true;
			number = 1;
			subnumber = 0;
			// A value that contains "4002" but is not one of these six leaves itemid as it was.
			switch(mClientNo.Value){
			case 40020:
				itemid = 13;
				break;
			case 40021:
				itemid = 14;
				break;
			case 40022:
				itemid = 15;
				break;
			case 40023:
				itemid = 16;
				break;
			case 40024:
				itemid = 17;
				break;
			case 40025:
				itemid = 18;
				break;
			}
			
			// Matches on ServerId rather than ItemId and does not break, so the last matching row
			// sets the price.
			for(int i = 0; i < ReadData.shoparray.Length; i++){
				if(ReadData.shoparray[i].ServerId == itemid){
					pricetype = ReadData.shoparray[i].Type01;
					pricetotalnumber = FsmVariables.GlobalVariables.GetFsmInt("Money_GNub").Value;
					pricesubnumber = ReadData.shoparray[i].Price01;
				}
			}
		}
		
		// Stays at this text when no itemarray row matches; when several match, the last one wins.
		string itemName = "不明";
		for(int i = 0; i < ReadData.itemarray.Length; i++){
			if(ReadData.itemarray[i].ItemId == itemid){
				itemName = ReadData.itemarray[i].ItemName;
			}
		}

		if(pricetype == 1){
			// Reports the unit price as a double. For example, 65 diamonds for 13 units is
			// reported as 5.0 each.
			GameAnalytics.OnPurchase(itemName,number,(double)pricesubnumber/(double)number);
		}
		if(subnumber >= 1){
			GameAnalytics.Use(itemName,subnumber);
		}

		if(!NOT_BUY){
			if(pricetype == 1 || pricetype == 3){
				// The first purchase of item 1 only refills energy to the limit, sets the timer to
				// 300 and records the flag; no diamonds are deducted.
				if(itemid == 1 && !FunMacro.user.firstBuyEnergy){
					FunMacro.user.energy = FunMacro.user.limitEnergy;
					FunMacro.user.time = 300;
					FunMacro.user.firstBuyEnergy = true;
					FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = FunMacro.user.energy;
					FsmVariables.GlobalVariables.GetFsmInt("Anima_TimeInt").Value = FunMacro.user.time;
				}else if(TALRIVIAProtocol.BUY_STAR_MONEY){
					if(FunMacro.user.diamond >= pricesubnumber){
						ValueSetting.ExchangeMoney = pricesubnumber;
						ValueSetting.StarExchangeItemId = itemid;
						MessageBox.CreateExchangeBox();
					}else{
						MessageBox.CreateMessageBox(90,null);
					}
				}else{
					// Diamonds are deducted before the item's effect is applied, and exactly one
					// of the effects below follows.
					FunMacro.user.diamond -= pricesubnumber;
					if(mBuyModel){
						FunMacro.role.isModelId.Add(modelId-200);
					}else if(itemid == 1){
						FunMacro.user.energy = FunMacro.user.limitEnergy;
						FunMacro.user.time = 300;
						FsmVariables.GlobalVariables.GetFsmInt("Anima_Nub").Value = FunMacro.user.energy;
						FsmVariables.GlobalVariables.GetFsmInt("Anima_TimeInt").Value = FunMacro.user.time;
					}else if(itemid == 19||itemid == 20||itemid == 21){
						// Items 19, 20 and 21 each raise the energy limit by 5 and copy the new
						// value to Anima_Limit.
						FunMacro.user.limitEnergy += 5;
						FsmVariables.GlobalVariables.GetFsmInt("Anima_Limit").Value = FunMacro.user.limitEnergy;
					}else if(mClientNo.Value == 5001 || mClientNo.Value == 5002){
						ValueSetting.PUMP_NO = mClientNo.Value;
						// The pump draws a 0–100 roll and a random entry from the alternate list;
						// an empty list skips the pump after the diamonds are already deducted.
						System.Collections.Generic.List<int> alternate = FunMacro.PumpRoleAlternateOperate(ValueSetting.PUMP_NO);
						if(alternate.Count > 0)
							FunMacro.PumpRole(ValueSetting.PUMP_NO, UnityEngine.Random.Range(0f, 100f), alternate[UnityEngine.Random.Range(0, alternate.Count)]);
					}
				}

			}else{
				//買體力花費幣別裡的星幣
				FunMacro.user.starGold -= pricesubnumber;
			}
			// Runs for every non-blocked purchase, including the exchange-box path, so user data
			// and the UI are refreshed before "Yes" is fired.
			FunMacro.UpdateUserData();
			FunMacro.UpdateUIRole();
			TALRIVIAProtocol.EXTENSION_POWER_FLAG = true;
			Fsm.Event("Yes");
		}else{
			Fsm.Event("Not");
		}
	}
}
