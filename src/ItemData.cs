/*
 * Decodes one item record from a byte array into ItemData. The fields are read in this order:
 * ItemId (2 bytes), a 2-byte length and then the name, ClientNo (2), Max (4), one flag byte, and a
 * 2-byte length and then the English name. After every read, mydata is reassigned with
 * CaptureByteArray over the same width. Because mydata is a ref parameter, the caller keeps the
 * final array.
 */
using UnityEngine;

[System.Serializable]
public struct ItemData
{	
	public int ItemId;
	public string ItemName;
	public int ClientNo;
	public int Max;
	public string Props;
	public string ItemName_en;
	
	public void ParsingItemData( ref byte[] mydata ){
		ItemId = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		
		int length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		ItemName = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);

		ClientNo = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		Max = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);

		short propFlags = FunctionExtension.ByteToShort(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);

		// Props is the flag byte written in binary with bit 0 first and padded to 8 characters.
		// For example, 6 gives "110", which reverses to "011" and pads to "01100000".
		Props = System.Convert.ToString(propFlags, 2);
		char[] bits = Props.ToCharArray();
		System.Array.Reverse(bits);
		Props = string.Empty;
		for (int i = 0; i < bits.Length; i++)
				Props += bits[i].ToString();
		Props = Props.PadRight(8, '0');

		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		ItemName_en = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
	}
}
