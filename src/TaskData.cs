/*
 * Reads a 2-byte Id and a 4-byte No and Max, consuming 10 bytes from the front of the ref buffer
 * so the next record can follow directly.
 */
using UnityEngine;

[System.Serializable]
public struct TaskData
{
	public int Id;
	public int No;
	public int Max;

	public void ParsingTaskData( ref byte[] mydata ){
		Id = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		No = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		Max = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
	}
}
