/*
 * Tracks one outstanding server request: StartWaitServer stores a message and sub number and sets
 * IsWaiting, which only a reply matching both numbers, or StopWaitServer, clears.
 */
using System;

// 記錄目前等待 server 回應的協定號
public class TALRIVIAWaitSvrMgr
{
	public static readonly TALRIVIAWaitSvrMgr Inst = new TALRIVIAWaitSvrMgr();

	public bool IsWaiting;
	public int WaitMsgNo;
	public int WaitSubNo;

	public void StartWaitServer(int msgNo, int subNo)
	{
		WaitMsgNo = msgNo;
		WaitSubNo = subNo;
		IsWaiting = true;
	}

	public void EndWaitServer(byte msgNo, byte subNo)
	{
		if (msgNo == WaitMsgNo && subNo == WaitSubNo)
		{
			IsWaiting = false;
		}
	}

	public void StopWaitServer()
	{
		IsWaiting = false;
	}
}
