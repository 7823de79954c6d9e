/*
 * Reads one message record, a 2-byte Id followed by two strings each prefixed by a 2-byte length,
 * and advances the ref buffer past it.
 */
using UnityEngine;

[System.Serializable]
public struct SystemMessageData
{
	public int Id;
	public string Message;
	public string Message_en;
	
	public void ParsingSystemMessageData( ref byte[] mydata ){
		this.Id= FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		
		// Example: texts of 8 and 5 bytes make the record 2 + 2 + 8 + 2 + 5 = 19 bytes.
		int length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		this.Message = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		this.Message_en = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
	}
	
}
