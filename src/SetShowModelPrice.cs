/*
 * When ValueSetting.SET_ModelPrice_Flag is raised, this fills two inspector-assigned PlayMaker
 * tables. The number of show models goes into the bag's "OfOpenAdorn", and the price table is
 * rebuilt from the shop data.
 */
using UnityEngine;

public class SetShowModelPrice : MonoBehaviour 
{
	public PlayMakerHashTableProxy mC_Bag;
	public PlayMakerHashTableProxy mAdornPrice_R;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

			if (ValueSetting.SET_ModelPrice_Flag==true) 
			{
				ValueSetting.SET_ModelPrice_Flag=false;
				SetOpenShowModelNumber();
				SetPrice();
				
			}
	
	
	}
	
	
	void SetOpenShowModelNumber ()
	{
		Debuger.Log("SetOpenShowModelNumber");
		
		int modelCount=0;
		for (int i = 0; i < ReadData.showmodelarray.Length; i++)
		{
			modelCount++;
		}
		mC_Bag.hashTable["OfOpenAdorn"]=modelCount;
		
	}
	
	void SetPrice ()
	{
		Debuger.Log("SetPrice");
		mAdornPrice_R.hashTable.Clear();
		for (int i = 0; i < ReadData.shoparray.Length; i++) 
		{
			if(ReadData.shoparray[i].ItemId>=200)
			{
				for (int j = 0; j < ReadData.showmodelarray.Length; j++)
				{
					// Shop item ids for show models are offset by 200, so ItemId 215 matches the
					// show model with Id 15 and stores its Price01 under that model's ClientNo.
					if(ReadData.shoparray[i].ItemId==ReadData.showmodelarray[j].Id+200)
					{
						mAdornPrice_R.hashTable.Add(ReadData.showmodelarray[j].ClientNo.ToString(),ReadData.shoparray[i].Price01);
						break;
					}
				}
				
				
			}
		}
		
		
	}
	
}
