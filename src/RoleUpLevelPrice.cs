/*
 * Reads four 4-byte prices, copper, silver, gold and diamond, 16 bytes in all, and advances the
 * ref buffer past them.
 */
using UnityEngine;

[System.Serializable]
public struct RoleUpLevelPrice
{
	/// <summary>
	/// rank is not read from the buffer by ParsingRoleUpLevelPriceData, so it keeps whatever the
	/// caller set or its default 0.
	/// </summary>
	public int rank;
	public int copper;
	public int silver;
	public int gold;
	public int diamond;
	
	public void ParsingRoleUpLevelPriceData( ref byte[] mydata ){
		this.copper = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		this.silver = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		this.gold = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		this.diamond = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
	}
}
