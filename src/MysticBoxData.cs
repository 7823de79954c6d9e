/*
 * Reads one box entry from the front of a byte buffer: a 2-byte BoxType, then 4-byte BoxChances,
 * BoxAward and BoxAwardNum. It consumes 14 bytes and advances the ref buffer past them, so entries
 * can be parsed back to back.
 */
using UnityEngine;

[System.Serializable]
public struct MysticBoxData
{
	public int BoxType;
	public int BoxChances;
	public int BoxAward;
	public int BoxAwardNum;

	public void ParsingMysticBoxData( ref byte[] mydata ){
		BoxType = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		BoxChances = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		BoxAward = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		BoxAwardNum = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
	}
}
