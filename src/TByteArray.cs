using System;

// 收送封包用的 Buffer: Data 為資料, Size 為有效長度, Index 為讀取位置
public struct TByteArray
{
	public byte[] Data;
	public int Size;
	public int Index;

	public TByteArray(int size)
	{
		Data = new byte[size];
		Size = 0;
		Index = 0;
	}
}
