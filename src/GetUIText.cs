/*
 * Decodes one record of five strings, in the fixed order no, tw, cn, jp, en, from a byte buffer.
 * Each string is stored as a 2-byte length followed by that many bytes. Every read is paired with
 * a CaptureByteArray of the same width, so the ref buffer is left just past this record, ready for
 * the next parser.
 */
using UnityEngine;

[System.Serializable]
public struct GetUIText
{
	public string no;
	public string tw;
	public string cn;
	public string jp;
	public string en;
	
	public void ParsingUITextData( ref byte[] mydata ){
		//===no===
		int length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		no = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		//===tw===
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		tw = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		//cn
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		cn = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		//===jp===
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		jp = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		//===en===
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		en = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
	}
}
