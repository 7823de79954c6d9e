/*
 * Decodes one role record from a byte buffer and leaves the ref buffer positioned right after it.
 * Fields are read strictly in declaration order with fixed widths, except Name, ModelNo and
 * Name_en, which each carry a 2-byte length prefix. Any change to a field's order or width here
 * must match the data's layout, or every later field reads from shifted bytes.
 */
using UnityEngine;

[System.Serializable]
public struct RoleData
{	
	public int Id;
	public string Name;
	public int ClientNo;
	public int Color;
	public string ModelNo;
	public int Jump;
	public int Flying;
	public int Monny_S;
	public int ChangeRate;
	public int Magnet;
	public int Gun;
	public int Giddy;
	public int AtkRate;
	public int UseProps;
	public int IntimidateRate;
	public int Escape;
	public int Regain;
	public int TimeReversal;
	public int SynthesisPrice;
	public int Merge0;
	public int Merge1;
	public string Name_en;
	
	/// <summary>
	/// Id takes 2 bytes. The record's fixed part is 32 bytes, so with names of 4, 3 and 6 bytes one
	/// record consumes 32 + 13 = 45 bytes.
	/// </summary>
	public void ParsingRoleData( ref byte[] mydata ){
		Id = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		
		// length is reused for all three strings; each prefix is read and skipped before its text,
		// so the text slice starts at the right byte.
		int length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		Name = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		ClientNo = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		// Color takes a single byte, so ModelNo's length prefix starts 3 bytes after Name's text
		// ends (2 for ClientNo, 1 for Color).
		Color = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		ModelNo = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata , length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
		
		// Thirteen one-byte stat fields follow, Jump through TimeReversal, 13 bytes in all.
		Jump = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Flying = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Monny_S = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		ChangeRate = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Magnet = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Gun = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Giddy = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		AtkRate = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		UseProps = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		IntimidateRate = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Escape = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		Regain = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		TimeReversal = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 1));
		mydata = FunctionExtension.CaptureByteArray(mydata , 1);
		
		// SynthesisPrice is the only 4-byte field in the record; Merge0 and Merge1 take 2 bytes
		// each.
		SynthesisPrice = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 4));
		mydata = FunctionExtension.CaptureByteArray(mydata , 4);
		Merge0 = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		Merge1 = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		
		// Name_en is read last, so the buffer handed back starts at the next record.
		length = FunctionExtension.ByteToInt(FunctionExtension.SubByteArray(mydata , 2));
		mydata = FunctionExtension.CaptureByteArray(mydata , 2);
		Name_en = FunctionExtension.ByteToString(FunctionExtension.SubByteArray(mydata ,length));
		mydata = FunctionExtension.CaptureByteArray(mydata , length);
	}
}
