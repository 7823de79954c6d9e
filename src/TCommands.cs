/*
 * The constructor allocates only the two arrays; CmdHead, CmdTail, Who, MsgNo and SubNo all start
 * at zero.
 */
using System;

// Socket 收到的原始資料與解出的封包佇列 (環狀)
public class TCommands
{
	public byte[] RecPacket;
	public TNetMsg[] Cmds;
	public int CmdHead;
	public int CmdTail;
	public int Who;
	public byte MsgNo;
	public byte SubNo;

	public TCommands(int recSize, int maxCmds)
	{
		RecPacket = new byte[recSize];
		Cmds = new TNetMsg[maxCmds];
	}
}
