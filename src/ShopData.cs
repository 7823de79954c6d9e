/*
 * Reads one shop entry from the front of a byte buffer and advances the ref buffer past it. The
 * layout is a 2-byte ServerId and ItemId, a 4-byte Number, then two pairs of a 1-byte type and a
 * 4-byte price, 18 bytes per entry.
 */
using UnityEngine;

[System.Serializable]
public struct ShopData
{
	public int ServerId;
	public int ItemId;
	public int Number;
	public int Type01;
	public int Price01;
	public int Type02;
	public int Price02;
	/// <summary>
	/// Type03 and Price03 are not read by ParsingShopData, so they keep whatever the struct held
	/// before.
	/// </summary>
	public int Type03;
	public int Price03;
	
	public void ParsingShopData( ref byte[] mydata ){
		ServerId = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		ItemId = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		Number = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		Type01 = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Price01 = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		Type02 = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Price02 = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
	}
}
