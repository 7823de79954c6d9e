/*
 * Header struct of two UInt16 and two Byte fields, plus a bytes-or-bundle download enum.
 */
using System;

public struct TGateHeader {
	public UInt16 Header ;
	public UInt16 PacketLen ;
	public Byte MsgNo ;
	public Byte SubNo ;
}

public enum eDownloadType {
	EDT_Bytes ,
	EDT_Bundle
}
