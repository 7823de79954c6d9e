/*
 * Click handler keyed on its GameObject name: B1 charges ExchangeMoney diamonds, adds star gold
 * from the shop table and saves the user, and any button then destroys the box.
 */
using UnityEngine;

public class YAndNExchangeBtn : MonoBehaviour {

	void OnClick() {
		string btnName = gameObject.name;
		Debuger.Log ("btnName: " + btnName);
		if (btnName == "B1") {
			FunMacro.user.diamond -= ValueSetting.ExchangeMoney;
			// Scans every shop entry, so each one whose ServerId matches StarExchangeItemId adds
			// its Number, and no match adds nothing.
			for ( int j = 0 ; j < ReadData.shoparray.Length; j++ ) {
				if ( ValueSetting.StarExchangeItemId == ReadData.shoparray[j].ServerId ) {
					FunMacro.user.starGold += ReadData.shoparray[j].Number;
				}
			}
			FunMacro.UpdateUserData();
			MessageBox.CreateMessageBox<int>(45, null);
			// Destroys the grandparent, the object two levels above this button.
			Destroy(gameObject.transform.parent.gameObject.transform.parent.gameObject);
		} else {
			Destroy(gameObject.transform.parent.gameObject.transform.parent.gameObject);
		}
	}
}
