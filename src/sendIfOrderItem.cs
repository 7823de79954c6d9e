/*
 * Clicking sets all three static update flags; readHashtable_Abag clears hasUpdateA on its next
 * Update.
 */
using UnityEngine;

public class sendIfOrderItem : MonoBehaviour {

	public static bool hasUpdateA;
	public static bool hasUpdateB;
	public static bool hasUpdateC;
	
	void OnClick() {
		hasUpdateA = true;
		hasUpdateB = true;
		hasUpdateC = true;
	}
	
}
