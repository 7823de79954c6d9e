/*
 * Clicking clears myLevelRecord.hasFinishRank before the next level is played.
 */
using UnityEngine;

public class nextLevel : MonoBehaviour {

	void OnClick() {
		myLevelRecord.hasFinishRank = false;
		Debuger.Log("玩下一關");
	}
 	
}
