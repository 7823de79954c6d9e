/*
 * Network message record pairing message and sub numbers with a TByteArray payload.
 */
using System;

public struct TNetMsg {
	public int Who ;
	public Byte MsgNo ;
	public Byte SubNo ;
	public UInt16 GSWho ;
	public int GSSN ;
	public TByteArray Value ;
}
