/*
 * Derives a flat level index from the name of this object's grandparent. If
 * FunMacro.user.levelscore is long enough to hold it, it writes that level's star count and best
 * score into the PlayMaker hash table under "StarNub" and "Number".
 */
using UnityEngine;
using System.Collections;

public class setTable_BestScore : MonoBehaviour
{
    public PlayMakerHashTableProxy PMHT_BestScore;
    public static bool isFillBestScore;
    int _index = 0;
	
	void Start()
	{
		StartCoroutine(ShowMyLevelBestScores());
	}
	
	string parentName;
	IEnumerator ShowMyLevelBestScores()
	{
		parentName = transform.parent.parent.name;
        int parentName_Int = requestLevelInfoRecord.convertLevelStringToInt(parentName);
		Debuger.Log("parentName_Int : " + parentName_Int);

        // For 305, (int)3.05 - 1 = 2, times 10 is 20, plus "05" as 5, minus 1 gives 24. A
        // four-digit 1005 takes digits 2-3 instead: 90 + 5 - 1 = 94.
        if ((parentName_Int).ToString().Length == 3)
        {
            _index = ((int)(parentName_Int * 0.01f) - 1) * 10 + System.Convert.ToInt32((parentName_Int).ToString().Substring(1, 2)) - 1;  
        }
        else
        {
            _index = ((int)(parentName_Int * 0.01f) - 1) * 10 + System.Convert.ToInt32((parentName_Int).ToString().Substring(2, 2)) - 1;
        }
        Debuger.Log("_index : " + _index);

		if(FunMacro.user.levelscore.Count > _index)
		{
			// Hashtable.Add throws on an existing key, so the old entry is removed first.
			PMHT_BestScore.hashTable.Remove("StarNub");
			PMHT_BestScore.hashTable.Add("StarNub",System.Convert.ToInt32(FunMacro.user.levelStar[_index]));
			SetScore();
		}
		
		yield return true;
	}

    void SetScore()
    {
		if(FunMacro.user.levelscore.Count > _index)
		{
        PMHT_BestScore.hashTable.Remove("Number");
		PMHT_BestScore.hashTable.Add("Number",System.Convert.ToInt32(FunMacro.user.levelscore[_index]));
		}
    }
}
