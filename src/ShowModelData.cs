/*
 * Decodes a display-model record and advances the ref buffer past everything read. The layout is a
 * 2-byte Id, a length-prefixed Name, a 2-byte ClientNo, then a length-prefixed ModelNo and
 * Name_en.
 */
using UnityEngine;

[System.Serializable]
public struct ShowModelData
{
	public int Id;
	public string Name;
	public int ClientNo;
	public string ModelNo;
	public string Name_en;
	
	public void ParsingShowModelData( ref byte[] mydata ){
		// Unlike RoleData, no Color byte sits between ClientNo and ModelNo, so the two layouts are
		// not interchangeable.
		Id = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		// The fixed overhead is 10 bytes; with string lengths of 4, 3 and 6 the record consumes 23
		// bytes.
		int length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		Name = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		ClientNo = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		ModelNo = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		Name_en = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
	}
}
