/*
 * Reads one award tier: a 2-byte MinScore and MaxScore, a 1-byte kind, then a 4-byte Award and
 * Number.
 */
using UnityEngine;

[System.Serializable]
public struct TaskAwardData
{
	public int MinScore;
	public int MaxScore;
	public int kind;
	public int Award;
	public int Number;
	
	public void ParsingTaskAwardData( ref byte[] mydata ){
		MinScore = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		MaxScore = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		// kind is the lone 1-byte field, so the record totals 2 + 2 + 1 + 4 + 4 = 13 bytes; a
		// wrong width here shifts Award and Number.
		kind = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Award = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		Number = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
	}
}
