/*
 * Maintains one TCP connection to a game server, turning outgoing values into XOR-masked framed
 * packets and incoming bytes back into queued commands that are dispatched by name. Callers build
 * a payload with Push, then SendMsg frames it with a six-byte header (two marker bytes, a 16-bit
 * total length, two message numbers) and appends it to a pending-send buffer. While the socket is
 * connected, Update flushes that buffer, reads what the socket has, splits the stream into packets
 * and hands each to a handler method named after its two message numbers. Payload values are read
 * back with Get, which fills composite types field by field through reflection. Connecting runs on
 * a background thread started from a coroutine, and that thread shares mSocket and mIsConnecting
 * with the main-thread Update loop.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;

/// <summary>
/// Holds the socket, the receive and send buffers and the command ring. Every packet byte passes
/// through the XOR mask in both directions, and multi-byte numbers are written and read with
/// BitConverter, so they follow the byte order of the running platform.
/// </summary>
public class TALRIVIASocket : MonoSingleton<TALRIVIASocket>
{
    /// <summary>
    /// Also the number of seconds WaitSendTransaction keeps retrying a queued transaction frame
    /// before it reports a send error.
    /// </summary>
    private const float data_invalid_sec = 8f;  // 網路不穩定 傳送封包存活時間
    /// <summary>
    /// Capacity of the reassembly buffer, 128 * 4096 = 524288 bytes, and also the socket receive
    /// buffer size; a received chunk that would push the buffer past this is not appended.
    /// </summary>
    private const int MAX_REC_BUFFER = 128 * 4096;
    /// <summary>
    /// 1024 * 1024 - 1 = 1048575 bytes; the capacity of both the payload buffer and the
    /// pending-send buffer, and the socket send buffer size.
    /// </summary>
    private const int MAX_SEND_BUFFER = 1024 * 1024 - 1;
    private const int MAX_CMDS = 1024;
    /// <summary>
    /// Each byte of an outgoing frame is XORed with this value after the frame is built, and each
    /// received byte is XORed again before parsing; XOR is its own inverse, so the same constant
    /// masks and unmasks.
    /// </summary>
    private const byte COMMAND_XOR_BYTE = 0x63;
    /// <summary>
    /// First marker byte of every frame header; Decode_Packet empties the whole receive buffer when
    /// the first two unmasked bytes are not this pair.
    /// </summary>
    private const byte COMMAND_HEADER_BYTE1 = 0x7F;
    /// <summary>
    /// Masked on the wire, the marker pair becomes 0x7F ^ 0x63 = 0x1C and 0x80 ^ 0x63 = 0xE3.
    /// </summary>
    private const byte COMMAND_HEADER_BYTE2 = 0x80;

    /// <summary>
    /// Address stored by Connect; SocketReConnect reuses it together with mConnectPort.
    /// </summary>
    private string mConnectIP;
    private int mConnectPort;

    /// <summary>
    /// Component added in Awake; its GameObject receives each decoded command through SendMessage.
    /// </summary>
    private TALRIVIAProtocol mCommandReceiver;
    /// <summary>
    /// Scratch copy of the header most recently parsed by Decode_Packet.
    /// </summary>
    private TGateHeader mRecHeader = new TGateHeader();
    /// <summary>
    /// Holds the receive scratch array RecPacket, the ring of decoded commands Cmds with its
    /// CmdHead read position and CmdTail write position, and fields that mirror the command being
    /// dispatched.
    /// </summary>
    private TCommands mCommands = new TCommands(MAX_REC_BUFFER, MAX_CMDS);
    /// <summary>
    /// Unmasked incoming stream waiting to be parsed. Size counts the valid bytes; between reads,
    /// Index marks where the next chunk is appended.
    /// </summary>
    private TByteArray mRec_Buffer = new TByteArray(MAX_REC_BUFFER);
    /// <summary>
    /// Payload assembled by Push calls for the next SendMsg; its size is reset to zero after every
    /// send attempt.
    /// </summary>
    private TByteArray mSend_Buffer = new TByteArray(MAX_SEND_BUFFER);
    /// <summary>
    /// Framed, masked bytes waiting for the socket; CheckRemainSend drains it from the front.
    /// </summary>
    private TByteArray mRemain_Send = new TByteArray(MAX_SEND_BUFFER);

    /// <summary>
    /// True while a connect attempt is running; Connect refuses to start another attempt while it
    /// is set.
    /// </summary>
    private bool mIsConnecting = false;
    private Socket mSocket = null;
    /// <summary>
    /// Holds an EConnectError code cast to int; CanSendMsg and CanSendTransaction require it to
    /// equal None.
    /// </summary>
    private int mConnectError = 0;

    public TALRIVIASocket() : base()
    {
    }

    /// <summary>
    /// Creates the protocol component that receives dispatched commands, and keeps this GameObject
    /// alive across scene loads so the connection and its buffers survive them.
    /// </summary>
    private void Awake()
    {
        mCommandReceiver = gameObject.AddComponent<TALRIVIAProtocol>();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Pushes as much of the pending-send buffer as the socket accepts in one Send call and keeps
    /// the unsent tail at the front. Example: with 100 bytes pending and Send returning 60, Size
    /// becomes 40 and bytes 60..99 move to 0..39. An exception closes the connection and records
    /// SendMsgError; the pending bytes stay in place until ClearBuffer runs.
    /// </summary>
    private void CheckRemainSend()
    {
        if (mRemain_Send.Size > 0 && mSocket != null && mSocket.Connected)
        {
            try
            {
                int sendsize = mSocket.Send(mRemain_Send.Data, mRemain_Send.Size, 0);
                if (sendsize > 0)
                {
                    mRemain_Send.Size -= sendsize;
                    if (mRemain_Send.Size > 0)
                    {
                        // Shift only when a tail remains; when everything went out, Size is
                        // already zero.
                        Array.Copy(mRemain_Send.Data, sendsize, mRemain_Send.Data, 0, mRemain_Send.Size);
                    }
                }
            }
            catch
            {
                DisConnect();
                ConnectError = (int)EConnectError.SendMsgError;
                Debuger.Log("協定號送不出去 : " + ConnectError);
            }
        }
    }

    /// <summary>
    /// Per-frame pump that runs only while connected: flush queued output first, then read incoming
    /// data and split it into commands, then dispatch the queue. Commands decoded in this frame are
    /// dispatched in the same frame, subject to the per-call cap in Handle_Commands.
    /// </summary>
    private void Update()
    {
        if (mSocket != null && mSocket.Connected)
        {
            CheckRemainSend();
            SocketRead();
            Handle_Commands();
        }
    }

    /// <summary>
    /// Tries to cut one packet from the front of RecBuf into Cmd. It returns true only when a whole
    /// packet with a valid marker is present, and then RecBuf.Index equals the packet length so the
    /// caller knows how much to drop. It returns false with Index = Size when the header or body is
    /// incomplete, so the next chunk is appended after the existing bytes. It returns false with
    /// the buffer emptied when the marker is wrong.
    /// </summary>
    private bool Decode_Packet(ref TNetMsg Cmd, ref TByteArray RecBuf)
    {
        // The header is 6 bytes: 2-byte marker, 2-byte total length with the header included, then
        // one byte each for MsgNo and SubNo.
        int nHeadSize = sizeof(ushort) * 3;

        if (RecBuf.Size >= nHeadSize)
        {
            mRecHeader.Header = BitConverter.ToUInt16(RecBuf.Data, 0);
            // The expected marker is built with the same BitConverter call as the received value,
            // so the comparison does not depend on platform byte order.
            if (mRecHeader.Header == BitConverter.ToUInt16(new byte[] { COMMAND_HEADER_BYTE1, COMMAND_HEADER_BYTE2 }, 0))
            {
                mRecHeader.PacketLen = BitConverter.ToUInt16(RecBuf.Data, 2);
                mRecHeader.MsgNo = RecBuf.Data[4];
                mRecHeader.SubNo = RecBuf.Data[5];

                // Records how many bytes this packet covers; SocketRead compacts the buffer by
                // this amount.
                RecBuf.Index = Math.Min(RecBuf.Size, mRecHeader.PacketLen);
                if (RecBuf.Size < mRecHeader.PacketLen)
                {
                    // 封包還沒收齊,繼續等...
                    return false;
                }

                Cmd.MsgNo = mRecHeader.MsgNo;
                Cmd.SubNo = mRecHeader.SubNo;
                Cmd.Value.Index = 0;
                // Payload length is the declared total minus the header. Example: a declared
                // length of 10 gives a 4-byte payload copied from offsets 6..9. A declared length
                // below 6 gives an empty payload, and a declared length of 0 leaves Index at 0,
                // which makes SocketRead empty the buffer.
                Cmd.Value.Size = Math.Max(0, mRecHeader.PacketLen - nHeadSize);
                if (Cmd.Value.Size > 0)
                {
                    // The slot's payload array is reused when it is big enough and replaced only
                    // for a larger packet, so Size, not Data.Length, gives the valid byte count.
                    if (Cmd.Value.Data == null || Cmd.Value.Size > Cmd.Value.Data.Length)
                    {
                        Cmd.Value.Data = new byte[Cmd.Value.Size];
                    }
                    Array.Copy(RecBuf.Data, nHeadSize, Cmd.Value.Data, 0, Cmd.Value.Size);
                }

                return true;
            }
            else
            {
                // 解析失敗 
                RecBuf.Size = 0;
                RecBuf.Index = 0;
                return false;
            }
        }
        else
        {
            // Fewer than 6 bytes: mark them all as seen so the next chunk is appended after them.
            RecBuf.Index = RecBuf.Size;
            return false;
        }
    }

    /// <summary>
    /// Reads what the socket has, unmasks it, appends it to mRec_Buffer and decodes as many whole
    /// packets as are present, queuing each one in the command ring. The Available check keeps
    /// Receive from blocking the frame when nothing has arrived. Any exception while receiving or
    /// decoding closes the connection and records ReceiveMsgError.
    /// </summary>
    private void SocketRead()
    {
        if (mSocket != null && mSocket.Available > 0)
        {
            int recsize = 0;
            try
            {
                // Receive fills at most the length of the RecPacket scratch array; recsize is the
                // number of bytes actually read.
                recsize = mSocket.Receive(mCommands.RecPacket);
            }
            catch
            {
                DisConnect();
                ConnectError = (int)EConnectError.ReceiveMsgError;
                Debuger.Log("連線錯誤訊息代表號:" + ConnectError);
                return;
            }

            int readSize = Math.Min(mCommands.RecPacket.Length, recsize);
            try
            {
                // A chunk that would overflow the reassembly buffer is not appended, and no
                // decoding happens in this call.
                if (readSize > 0 && readSize + mRec_Buffer.Size <= mRec_Buffer.Data.Length)
                {
                    // The mask is applied across the whole scratch array; only the first readSize
                    // bytes are then copied.
                    for (int i = 0; i < mCommands.RecPacket.Length; i++)
                    {
                        mCommands.RecPacket[i] ^= COMMAND_XOR_BYTE;
                    }
                    // Index is the append position here: 0 after the buffer was emptied or
                    // compacted, or Size when Decode_Packet left a partial packet behind.
                    Array.Copy(mCommands.RecPacket, 0, mRec_Buffer.Data, mRec_Buffer.Index, readSize);
                    mRec_Buffer.Size += readSize;

                    // Loop until the buffer is empty or only a partial packet remains. Example: 14
                    // bytes holding a 10-byte packet and 4 bytes of the next one; the first pass
                    // queues the packet and moves the 4 bytes to the front (Size 4), and the
                    // second pass finds fewer than 6 bytes and stops.
                    while (mRec_Buffer.Size > 0)
                    {
                        // Decodes straight into the ring slot at CmdTail, so a packet needs no
                        // further copy to be queued.
                        if (Decode_Packet(ref mCommands.Cmds[mCommands.CmdTail], ref mRec_Buffer))
                        {
                            // Advance the write position. When it reaches the read position both
                            // are reset to zero, and past the last slot it wraps to zero.
                            mCommands.CmdTail++;
                            if (mCommands.CmdTail == mCommands.CmdHead)
                            {
                                mCommands.CmdTail = 0;
                                mCommands.CmdHead = 0;
                            }
                            if (mCommands.CmdTail > mCommands.Cmds.GetUpperBound(0))
                            {
                                mCommands.CmdTail = 0;
                            }
                            // Compact the buffer: move the bytes after the consumed packet to
                            // offset 0. When nothing remains, or Index is 0, the buffer is emptied
                            // instead.
                            if (mRec_Buffer.Index > 0 && mRec_Buffer.Index < mRec_Buffer.Size)
                            {
                                // 殘餘數據往前移
                                Array.Copy(mRec_Buffer.Data, mRec_Buffer.Index, mRec_Buffer.Data, 0, mRec_Buffer.Size - mRec_Buffer.Index);
                                mRec_Buffer.Size -= mRec_Buffer.Index;
                            }
                            else
                            {
                                mRec_Buffer.Size = 0;
                            }
                            // Reset so that the next Decode_Packet reads from offset 0.
                            mRec_Buffer.Index = 0;
                        }
                        else
                        {
                            // 封包還沒收齊,繼續等...
                            break;
                        }
                    }
                }
            }
            catch
            {
                DisConnect();
                ConnectError = (int)EConnectError.ReceiveMsgError;
                Debuger.Log("連線錯誤訊息代表號:" + ConnectError);
            }
        }
    }

    /// <summary>
    /// Dispatches queued commands from CmdHead up to CmdTail. For each one it ends the server-wait
    /// state for that message pair, calls SendMessage on the protocol component with a method name
    /// built from the two numbers, and passes the payload. The slot is then cleared and CmdHead
    /// advances, wrapping past the last slot. At most 101 commands are handled per call; the rest
    /// wait for the next frame.
    /// </summary>
    private void Handle_Commands()
    {
        int nDealCnt = 0;
        while (mCommands.CmdHead != mCommands.CmdTail)
        {
            int index = mCommands.CmdHead;

            mCommands.Who = mCommands.Cmds[index].Who;
            mCommands.MsgNo = mCommands.Cmds[index].MsgNo;
            mCommands.SubNo = mCommands.Cmds[index].SubNo;

            if (mCommandReceiver != null)
            {
                TALRIVIAWaitSvrMgr.Inst.EndWaitServer(mCommands.Cmds[index].MsgNo, mCommands.Cmds[index].SubNo);

                // Method names are zero-padded to three digits: MsgNo 3 with SubNo 12 calls
                // NetMsg_003_012. Unity's SendMessage invokes a method of that name on each
                // MonoBehaviour on the component's GameObject.
                mCommandReceiver.SendMessage(
                    String.Format("NetMsg_{0:D3}_{1:D3}",
                    mCommands.Cmds[index].MsgNo,
                    mCommands.Cmds[index].SubNo),
                    mCommands.Cmds[index].Value
                );
            }

            // Clear the current-command fields and the slot's header values; the slot's payload
            // array is kept for reuse and only its read Index is rewound.
            mCommands.Who = 0;
            mCommands.MsgNo = 0;
            mCommands.SubNo = 0;

            mCommands.Cmds[index].Who = 0;
            mCommands.Cmds[index].MsgNo = 0;
            mCommands.Cmds[index].SubNo = 0;
            mCommands.Cmds[index].GSWho = 0;
            mCommands.Cmds[index].GSSN = 0;
            mCommands.Cmds[index].Value.Index = 0;

            mCommands.CmdHead++;
            if (mCommands.CmdHead > mCommands.Cmds.GetUpperBound(0))
            {
                mCommands.CmdHead = 0;
            }

            // 如果超過一次處理次數,這個frame結束處理,留到下個frame處理
            nDealCnt++;
            if (nDealCnt > 100)
                break;
        }
    }

    /// <summary>
    /// Returns MarshalAs SizeConst from the field's first custom attribute, or 0 when the field has
    /// none; EncodeField uses this as the fixed byte length of a string field. The first attribute
    /// is cast to MarshalAsAttribute, so a string field must carry MarshalAs as its first
    /// attribute.
    /// </summary>
    private int GetTypeSize(FieldInfo Info)
    {
        // 取得型態定義的 Size 長度 (單位:byte)

        object[] customAttributes = Info.GetCustomAttributes(false);

        if (customAttributes.Length > 0)
        {
            MarshalAsAttribute attribute = (MarshalAsAttribute)customAttributes[0];
            return attribute.SizeConst;
        }
        return 0;
    }

    /// <summary>
    /// Appends one field value to mSend_Buffer, choosing the writer from the field type's runtime
    /// name, and returns true. It returns false when the type is not one of the handled primitives
    /// or arrays, so callers recurse into it, and also when encoding throws. Arrays contribute all
    /// their elements with no count prefix, so the receiver must already know each array's size.
    /// </summary>
    private bool EncodeField(object obj, FieldInfo Info)
    {
        try
        {
            // 把變數內容放到 send buffer

            if (Info.FieldType.Name.Equals("Byte"))
            {
                byte _Data = (byte)Info.GetValue(obj);
                PushByte(_Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Boolean"))
            {
                // Booleans go out as a single byte, 1 for true and 0 for false.
                bool b = (bool)Info.GetValue(obj);
                byte _Data = 0;
                if (b)
                {
                    _Data = 1;
                }
                PushByte(_Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt16"))
            {
                UInt16 _Data = (UInt16)Info.GetValue(obj);
                PushWord(_Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt32"))
            {
                UInt32 _Data = (UInt32)Info.GetValue(obj);
                PushDWord(_Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt64"))
            {
                UInt64 _Data = (UInt64)Info.GetValue(obj);
                PushULong(_Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Double"))
            {
                double _Data = (double)Info.GetValue(obj);
                PushDouble(_Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("String"))
            {
                // Strings here are fixed width: the UTF-16 bytes are cut or zero-padded to
                // SizeConst bytes, with no length prefix. Example: "AB" with SizeConst 8 writes 41
                // 00 42 00 00 00 00 00. A field without SizeConst returns false and writes
                // nothing.
                int namelen = GetTypeSize(Info);
                if (namelen > 0)
                {
                    // A null string is sent as all zero bytes.
                    string _Data = (string)Info.GetValue(obj) ?? string.Empty;
                    byte[] nDefaultName = new byte[namelen];
                    Array.Copy(Encoding.Unicode.GetBytes(_Data), 0, nDefaultName, 0, Math.Min(Encoding.Unicode.GetBytes(_Data).Length, namelen));
                    Array.Copy(nDefaultName, 0, mSend_Buffer.Data, mSend_Buffer.Size, nDefaultName.Length);
                    mSend_Buffer.Size += namelen;
                    return true;
                }
                return false;
            }
            else if (Info.FieldType.Name.Equals("Byte[]"))
            {
                // Byte arrays are copied whole, Length bytes with no count prefix.
                byte[] _Data = (byte[])Info.GetValue(obj);
                Array.Copy(_Data, 0, mSend_Buffer.Data, mSend_Buffer.Size, _Data.Length);
                mSend_Buffer.Size += _Data.Length;
                return true;
            }
            else if (Info.FieldType.Name.Equals("Boolean[]"))
            {
                bool[] _Data = (bool[])Info.GetValue(obj);
                // Buffer.BlockCopy treats bool as one byte, so each element becomes one byte
                // holding the bool's in-memory value.
                Buffer.BlockCopy(_Data, 0, mSend_Buffer.Data, mSend_Buffer.Size, _Data.Length);
                mSend_Buffer.Size += _Data.Length;
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt16[]"))
            {
                UInt16[] _Data = (UInt16[])Info.GetValue(obj);
                // Each UInt16 becomes two bytes in platform order, so a 3-element array adds 6
                // bytes.
                Buffer.BlockCopy(_Data, 0, mSend_Buffer.Data, mSend_Buffer.Size, _Data.Length * 2);
                mSend_Buffer.Size += _Data.Length * 2;
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt32[]"))
            {
                UInt32[] _Data = (UInt32[])Info.GetValue(obj);
                Buffer.BlockCopy(_Data, 0, mSend_Buffer.Data, mSend_Buffer.Size, _Data.Length * 4);
                mSend_Buffer.Size += _Data.Length * 4;
                return true;
            }

            return false;
        }
        catch (Exception exp)
        {
            Debug.Log("Com_Socket EncodeField Error !!" + exp.ToString());

            return false;
        }
    }

    /// <summary>
    /// Encodes each element of an array field that EncodeField could not handle, walking the
    /// element's public fields. Fields it cannot encode directly go one level deeper, to
    /// EncodeArray2 for arrays or GetTypeString2 for nested objects. EncodeArray2, EncodeArray3 and
    /// EncodeArray4 repeat this pattern, and the fourth level encodes only directly handled fields.
    /// </summary>
    private void EncodeArray(object obj, FieldInfo info)
    {
        Array aObj = (Array)info.GetValue(obj);
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            // Fields come from each element's runtime type, so an element of a derived type
            // encodes its own field set.
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                if (!EncodeField(tempObj, fields[j]))
                {
                    if (fields[j].FieldType.IsArray)
                    {
                        EncodeArray2(tempObj, fields[j]);
                    }
                    else
                    {
                        object tempObj2 = fields[j].GetValue(tempObj);
                        GetTypeString2(tempObj2, fields[j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Second nesting level of array encoding; it matches EncodeArray except that unhandled fields
    /// go to EncodeArray3 and GetTypeString3.
    /// </summary>
    private void EncodeArray2(object obj, FieldInfo info)
    {
        Array aObj = (Array)info.GetValue(obj);
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                if (!EncodeField(tempObj, fields[j]))
                {
                    if (fields[j].FieldType.IsArray)
                    {
                        EncodeArray3(tempObj, fields[j]);
                    }
                    else
                    {
                        object tempObj2 = fields[j].GetValue(tempObj);
                        GetTypeString3(tempObj2, fields[j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Third nesting level; unhandled fields go to EncodeArray4 and GetTypeString4.
    /// </summary>
    private void EncodeArray3(object obj, FieldInfo info)
    {
        Array aObj = ((Array)info.GetValue(obj));
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                if (!EncodeField(tempObj, fields[j]))
                {
                    if (fields[j].FieldType.IsArray)
                    {
                        EncodeArray4(tempObj, fields[j]);
                    }
                    else
                    {
                        object tempObj2 = fields[j].GetValue(tempObj);
                        GetTypeString4(tempObj2, fields[j]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deepest array level: fields that EncodeField cannot handle are skipped, so structures nested
    /// deeper than this contribute no bytes.
    /// </summary>
    private void EncodeArray4(object obj, FieldInfo info)
    {
        Array aObj = ((Array)info.GetValue(obj));
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                EncodeField(tempObj, fields[j]);
            }
        }
    }

    /// <summary>
    /// Writes 1 or 0 as one byte. Like the other Push helpers, it writes nothing when the value
    /// does not fit in the remaining space.
    /// </summary>
    private void PushBool(bool Data)
    {
        // 把 bool 型態放入 Buffer
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - 1)
        {
            if (Data)
            {
                mSend_Buffer.Data[mSend_Buffer.Size] = 1;
            }
            else
            {
                mSend_Buffer.Data[mSend_Buffer.Size] = 0;
            }
            mSend_Buffer.Size += 1;
        }
    }

    private void PushByte(byte Data)
    {
        // 把 byte 放入 Buffer
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - 1)
        {
            mSend_Buffer.Data[mSend_Buffer.Size] = Data;
            mSend_Buffer.Size++;
        }
    }

    /// <summary>
    /// Writes the value's bytes in BitConverter (platform) order; Marshal.SizeOf gives 2 here.
    /// Example: 0x1234 on a little-endian platform writes 34 12.
    /// </summary>
    private void PushWord(UInt16 Data)
    {
        // 把 UInt16 放入 Buffer
        int nsize = Marshal.SizeOf(Data);
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - nsize)
        {
            Array.Copy(BitConverter.GetBytes(Data), 0, mSend_Buffer.Data, mSend_Buffer.Size, nsize);
            mSend_Buffer.Size += nsize;
        }
    }

    /// <summary>
    /// Four bytes in platform order.
    /// </summary>
    private void PushDWord(UInt32 Data)
    {
        // 把 UInt32 放入 Buffer
        int nsize = Marshal.SizeOf(Data);
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - nsize)
        {
            Array.Copy(BitConverter.GetBytes(Data), 0, mSend_Buffer.Data, mSend_Buffer.Size, nsize);
            mSend_Buffer.Size += nsize;
        }
    }

    /// <summary>
    /// Int32 overload used by Push for int; it has the same four-byte layout as the UInt32 version.
    /// </summary>
    private void PushDWord(int Data)
    {
        // 把 Int32 放入 Buffer
        int nsize = Marshal.SizeOf(Data);
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - nsize)
        {
            Array.Copy(BitConverter.GetBytes(Data), 0, mSend_Buffer.Data, mSend_Buffer.Size, nsize);
            mSend_Buffer.Size += nsize;
        }
    }

    /// <summary>
    /// Eight bytes in platform order.
    /// </summary>
    private void PushULong(UInt64 Data)
    {
        // 把 UInt64 放入 Buffer
        int nsize = Marshal.SizeOf(Data);
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - nsize)
        {
            Array.Copy(BitConverter.GetBytes(Data), 0, mSend_Buffer.Data, mSend_Buffer.Size, nsize);
            mSend_Buffer.Size += nsize;
        }
    }

    /// <summary>
    /// Eight-byte IEEE double in platform order.
    /// </summary>
    private void PushDouble(double Data)
    {
        // 把 Double 放入 Buffer
        int nsize = Marshal.SizeOf(Data);
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - nsize)
        {
            Array.Copy(BitConverter.GetBytes(Data), 0, mSend_Buffer.Data, mSend_Buffer.Size, nsize);
            mSend_Buffer.Size += nsize;
        }
    }

    /// <summary>
    /// Length-prefixed string: a UInt16 count of UTF-16 code units, then two bytes per unit.
    /// Example: "Hi" writes 02 00 48 00 69 00 on a little-endian platform. GetBufToStr reads this
    /// layout; the fixed-width strings in EncodeField use a different one.
    /// </summary>
    private void PushString(string Data)
    {
        // 放入字串到送出Buffer  word + string
        UInt16 namelen = (UInt16)Data.Length;
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - namelen * 2)
        {
            PushWord(namelen);
            byte[] _Data = Encoding.Unicode.GetBytes(Data);
            Array.Copy(_Data, 0, mSend_Buffer.Data, mSend_Buffer.Size, namelen * 2);
            mSend_Buffer.Size += namelen * 2;
        }
    }

    /// <summary>
    /// Encodes a struct or class by walking its public fields. The expected size comes from the
    /// type's StructLayout Size, and the buffer must have that much room left. Afterwards the
    /// written byte count is compared with that size, and a mismatch is only logged. Example: a
    /// layout Size of 6 with one UInt16 field and one UInt32 field writes exactly 6 bytes and
    /// passes the check.
    /// </summary>
    private void PushType(object obj)
    {
        // 放入型態資料到送出Buffer

        if (obj == null)
        {
            return;
        }

        int size = obj.GetType().StructLayoutAttribute.Size;
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - size)
        {
            int orgSize = mSend_Buffer.Size + size;
            FieldInfo[] fields = obj.GetType().GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                try
                {
                    if (!EncodeField(obj, fields[i]))
                    {
                        if (fields[i].FieldType.IsArray)
                        {
                            EncodeArray(obj, fields[i]);
                        }
                        else
                        {
                            object tempObj = fields[i].GetValue(obj);
                            GetTypeString2(tempObj, fields[i]);
                        }
                    }
                }
                catch
                {
                    // On an exception, encoding stops at this field; bytes already written stay in
                    // the buffer and the size check is skipped.
                    Debug.Log(fields[i].Name + " Com_Socket PushType error");
                    return;
                }
            }

            if (mSend_Buffer.Size != orgSize)
            {
                Debug.Log(obj.GetType().Name + " Com_Socket PushType size error");
            }
        }

    }

    /// <summary>
    /// Copies from buf.Index to the end of buf.Data, not to buf.Size, so every byte of the backing
    /// array after Index is appended.
    /// </summary>
    private void PushBuf(TByteArray buf)
    {
        // 放入Buffer資料到送出Buffer 
        int size = buf.Data.Length - buf.Index;
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - size)
        {
            Array.Copy(buf.Data, buf.Index, mSend_Buffer.Data, mSend_Buffer.Size, size);
            mSend_Buffer.Size += size;
        }
    }

    /// <summary>
    /// Appends raw bytes with no length prefix, for payload that is already formatted. Nothing is
    /// written when the array does not fit.
    /// </summary>
    public void PushByteArray(byte[] buf)
    {
        // 放入Buffer資料到送出Buffer 
        int size = buf.Length;
        if (mSend_Buffer.Size <= mSend_Buffer.Data.Length - size)
        {
            Array.Copy(buf, 0, mSend_Buffer.Data, mSend_Buffer.Size, size);
            mSend_Buffer.Size += size;
        }
    }

    /// <summary>
    /// Encodes the fields of a nested object one level below PushType or EncodeArray. Unhandled
    /// arrays go to EncodeArray2 and nested objects to GetTypeString3. The Info parameter is not
    /// read, and an exception stops only the remaining fields of this object.
    /// </summary>
    private void GetTypeString2(object obj, FieldInfo Info)
    {
        // 放入型態資料到送出Buffer

        if (obj == null)
        {
            return;
        }
        FieldInfo[] fields = obj.GetType().GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            try
            {
                if (!EncodeField(obj, fields[i]))
                {
                    if (fields[i].FieldType.IsArray)
                    {
                        EncodeArray2(obj, fields[i]);
                    }
                    else
                    {
                        object tempObj = fields[i].GetValue(obj);
                        GetTypeString3(tempObj, fields[i]);
                    }
                }
            }
            catch
            {
                Debug.Log(fields[i].Name + " Com_Socket GetTypeString2 error");
                break;
            }
        }
    }

    /// <summary>
    /// Third level of object encoding; unhandled arrays go to EncodeArray3 and nested objects to
    /// GetTypeString4.
    /// </summary>
    private void GetTypeString3(object obj, FieldInfo Info)
    {
        // 放入型態資料到送出Buffer

        if (obj == null)
        {
            return;
        }
        FieldInfo[] fields = obj.GetType().GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            try
            {
                if (!EncodeField(obj, fields[i]))
                {
                    if (fields[i].FieldType.IsArray)
                    {
                        EncodeArray3(obj, fields[i]);
                    }
                    else
                    {
                        object tempObj = fields[i].GetValue(obj);
                        GetTypeString4(tempObj, fields[i]);
                    }
                }
            }
            catch
            {
                Debug.Log(fields[i].Name + " Com_Socket GetTypeString3 error");
                break;
            }
        }
    }

    /// <summary>
    /// Deepest object level: fields that EncodeField cannot handle are logged and skipped, so
    /// nothing nested further is encoded.
    /// </summary>
    private void GetTypeString4(object obj, FieldInfo Info)
    {
        // 放入型態資料到送出Buffer

        if (obj == null)
        {
            return;
        }
        FieldInfo[] fields = obj.GetType().GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            try
            {
                if (!EncodeField(obj, fields[i]))
                {
                    Debug.Log(fields[i].Name + " Com_Socket GetTypeString4 encode error");
                }
            }
            catch
            {
                Debug.Log(fields[i].Name + " Com_Socket GetTypeString4 error");
                break;
            }
        }
    }

    /// <summary>
    /// Reads one field from buf at buf.Index and stores it into obj. It mirrors EncodeField and
    /// also covers signed types and Single. It returns false for unhandled types so callers
    /// recurse, and also on null obj or an exception. Array fields are filled in place, so the
    /// object must already hold an allocated array, and that array's length decides how many
    /// elements are read. Strings are read length-prefixed, as PushString writes them.
    /// </summary>
    private bool DecodeField(ref object obj, FieldInfo Info, ref TByteArray buf)
    {
        try
        {
            if (obj == null)
            {
                return false;
            }
            if (Info.FieldType.Name.Equals("Byte"))
            {
                byte data = GetBufToByte(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Boolean"))
            {
                byte tempvalue = GetBufToByte(ref buf);
                // Only a byte value of exactly 1 decodes as true; any other value, 2 included,
                // decodes as false.
                bool data = tempvalue == 1;
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("SByte"))
            {
                sbyte data = GetBufToSByte(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt16"))
            {
                UInt16 data = GetBufToWord(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Int16"))
            {
                Int16 data = GetBufToShort(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt32"))
            {
                UInt32 data = GetBufToDWord(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Int32"))
            {
                Int32 data = GetBufToInt(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Single"))
            {
                Single data = GetBufToFloat(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Double"))
            {
                Double data = GetBufToDouble(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt64"))
            {
                UInt64 data = GetBufToULong(ref buf);
                Info.SetValue(obj, data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("String"))
            {
                string _Data = GetBufToStr(ref buf);
                Info.SetValue(obj, _Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Byte[]"))
            {
                byte[] _Data = (byte[])Info.GetValue(obj);
                // Reads exactly the preallocated array's Length bytes and advances Index by the
                // same amount.
                Array.Copy(buf.Data, buf.Index, _Data, 0, _Data.Length);
                buf.Index += _Data.Length;
                Info.SetValue(obj, _Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Boolean[]"))
            {
                bool[] _Data = (bool[])Info.GetValue(obj);
                Buffer.BlockCopy(buf.Data, buf.Index, _Data, 0, _Data.Length);
                buf.Index += _Data.Length;
                Info.SetValue(obj, _Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt16[]"))
            {
                UInt16[] _Data = (UInt16[])Info.GetValue(obj);

                // Elements are read one by one; once the buffer runs out, the remaining elements
                // become 0 and Index stops advancing.
                for (int i = 0; i < _Data.Length; ++i)
                {
                    _Data[i] = GetBufToWord(ref buf);
                }

                Info.SetValue(obj, _Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Int16[]"))
            {
                Int16[] _Data = (Int16[])Info.GetValue(obj);
                for (int i = 0; i < _Data.Length; ++i)
                {
                    _Data[i] = GetBufToShort(ref buf);
                }

                Info.SetValue(obj, _Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("UInt32[]"))
            {
                UInt32[] _Data = (UInt32[])Info.GetValue(obj);

                for (int i = 0; i < _Data.Length; ++i)
                {
                    _Data[i] = GetBufToDWord(ref buf);
                }

                Info.SetValue(obj, _Data);
                return true;
            }
            else if (Info.FieldType.Name.Equals("Int32[]"))
            {
                Int32[] _Data = (Int32[])Info.GetValue(obj);
                for (int i = 0; i < _Data.Length; ++i)
                {
                    _Data[i] = GetBufToInt(ref buf);
                }

                Info.SetValue(obj, _Data);
                return true;
            }

            return false;
        }
        catch
        {
            Debug.Log("Com_Socket DecodeField error !!");

            return false;
        }
    }

    /// <summary>
    /// Decodes each element of an array field in place and returns the same array for the caller to
    /// store back. Each element is taken out with GetValue and written back with SetValue, which
    /// matters for value-type elements because GetValue returns a boxed copy. Nested arrays go to
    /// DecodeArray2 and nested objects to GetStrToTypeData2, and each result is stored back into
    /// the element.
    /// </summary>
    private Array DecodeArray(object obj, FieldInfo info, ref TByteArray buf)
    {
        Array aObj = (Array)info.GetValue(obj);
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                if (!DecodeField(ref tempObj, fields[j], ref buf))
                {
                    if (fields[j].FieldType.IsArray)
                    {
                        Array arayData = DecodeArray2(tempObj, fields[j], ref buf);
                        fields[j].SetValue(tempObj, arayData);
                    }
                    else
                    {
                        // Fetch, fill and store back, so a struct-typed field keeps the decoded
                        // values instead of having them land on a boxed copy.
                        object tempObj2 = fields[j].GetValue(tempObj);
                        GetStrToTypeData2(ref tempObj2, fields[j], ref buf);
                        fields[j].SetValue(tempObj, tempObj2);
                    }
                }
            }
            aObj.SetValue(tempObj, i);
        }

        return aObj;
    }

    /// <summary>
    /// Second level of array decoding; deeper arrays go to DecodeArray3 and deeper objects to
    /// GetStrToTypeData3.
    /// </summary>
    private Array DecodeArray2(object obj, FieldInfo info, ref TByteArray buf)
    {
        Array aObj = (Array)info.GetValue(obj);
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                if (!DecodeField(ref tempObj, fields[j], ref buf))
                {
                    if (fields[j].FieldType.IsArray)
                    {
                        Array arayData = DecodeArray3(tempObj, fields[j], ref buf);
                        fields[j].SetValue(tempObj, arayData);
                    }
                    else
                    {
                        object tempObj2 = fields[j].GetValue(tempObj);
                        GetStrToTypeData3(ref tempObj2, fields[j], ref buf);
                        fields[j].SetValue(tempObj, tempObj2);
                    }
                }
            }
            aObj.SetValue(tempObj, i);
        }

        return aObj;
    }

    /// <summary>
    /// Third level of array decoding; deeper arrays go to DecodeArray4 and deeper objects to
    /// GetStrToTypeData4.
    /// </summary>
    private Array DecodeArray3(object obj, FieldInfo info, ref TByteArray buf)
    {
        Array aObj = (Array)info.GetValue(obj);
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                if (!DecodeField(ref tempObj, fields[j], ref buf))
                {
                    if (fields[j].FieldType.IsArray)
                    {
                        Array arayData = DecodeArray4(tempObj, fields[j], ref buf);
                        fields[j].SetValue(tempObj, arayData);
                    }
                    else
                    {
                        object tempObj2 = fields[j].GetValue(tempObj);
                        GetStrToTypeData4(ref tempObj2, fields[j], ref buf);
                        fields[j].SetValue(tempObj, tempObj2);
                    }
                }
            }
            aObj.SetValue(tempObj, i);
        }

        return aObj;
    }

    /// <summary>
    /// Deepest array level: only directly decodable fields are read, and anything else consumes no
    /// bytes.
    /// </summary>
    private Array DecodeArray4(object obj, FieldInfo info, ref TByteArray buf)
    {
        Array aObj = (Array)info.GetValue(obj);
        for (int i = 0; i < aObj.Length; ++i)
        {
            object tempObj = aObj.GetValue(i);
            FieldInfo[] fields = tempObj.GetType().GetFields();
            for (int j = 0; j < fields.Length; j++)
            {
                DecodeField(ref tempObj, fields[j], ref buf);
            }
            aObj.SetValue(tempObj, i);
        }

        return aObj;
    }

    /// <summary>
    /// Returns 0 without moving Index when less than one valid byte remains. The other GetBufTo
    /// readers follow the same rule for their own sizes, so reading past the payload yields zeros
    /// rather than an exception.
    /// </summary>
    private sbyte GetBufToSByte(ref TByteArray buf)
    {
        sbyte data;
        int nsize = 1;
        if (buf.Index + nsize <= buf.Size)
        {
            data = (sbyte)buf.Data[buf.Index];
            buf.Index += nsize;
        }
        else
        {
            data = 0;
        }
        return data;
    }

    private byte GetBufToByte(ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 byte
        byte stemp = 0;
        int nsize = 1;
        if (buf.Index + nsize <= buf.Size)
        {
            stemp = buf.Data[buf.Index];
            buf.Index += nsize;
        }
        return stemp;
    }

    /// <summary>
    /// Two bytes in platform order. Example: bytes 34 12 at Index give 0x1234 on a little-endian
    /// platform, and Index advances by 2.
    /// </summary>
    private UInt16 GetBufToWord(ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 UInt16
        UInt16 stemp = 0;
        int nsize = 2;
        if (buf.Index + nsize <= buf.Size)
        {
            stemp = BitConverter.ToUInt16(buf.Data, buf.Index);
            buf.Index += nsize;
        }
        return stemp;
    }

    private Int16 GetBufToShort(ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 Int16
        Int16 stemp = 0;
        int nsize = 2;
        if (buf.Index + nsize <= buf.Size)
        {
            stemp = BitConverter.ToInt16(buf.Data, buf.Index);
            buf.Index += nsize;
        }
        return stemp;
    }

    private UInt32 GetBufToDWord(ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 UInt32
        UInt32 stemp = 0;
        int nsize = 4;
        if (buf.Index + nsize <= buf.Size)
        {
            stemp = BitConverter.ToUInt32(buf.Data, buf.Index);
            buf.Index += nsize;
        }
        return stemp;
    }

    private Int32 GetBufToInt(ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 Int32
        Int32 stemp = 0;
        int nsize = 4;
        if (buf.Index + nsize <= buf.Size)
        {
            stemp = BitConverter.ToInt32(buf.Data, buf.Index);
            buf.Index += nsize;
        }
        return stemp;
    }

    private Single GetBufToFloat(ref TByteArray buf)
    {
        Single data = 0;
        int nsize = 4;
        if (buf.Index + nsize <= buf.Size)
        {
            data = BitConverter.ToSingle(buf.Data, buf.Index);
            buf.Index += nsize;
        }
        return data;
    }

    private UInt64 GetBufToULong(ref TByteArray buf)
    {
        UInt64 stemp = 0;
        int nsize = 8;
        if (buf.Index + nsize <= buf.Size)
        {
            stemp = BitConverter.ToUInt64(buf.Data, buf.Index);
            buf.Index += nsize;
        }
        return stemp;
    }

    private Double GetBufToDouble(ref TByteArray buf)
    {
        Double data = 0;
        int nsize = 8;
        if (buf.Index + nsize <= buf.Size)
        {
            data = BitConverter.ToDouble(buf.Data, buf.Index);
            buf.Index += nsize;
        }
        return data;
    }

    /// <summary>
    /// Reads a UInt16 count of code units, then count * 2 UTF-16 bytes. Example: 02 00 48 00 69 00
    /// yields "Hi". When the count is 0 or the bytes are not all present, it returns an empty
    /// string, with Index already past the count.
    /// </summary>
    private string GetBufToStr(ref TByteArray buf)
    {
        string nDefaultName = string.Empty;
        UInt16 namelen = GetBufToWord(ref buf);

        if (namelen > 0 && buf.Index + namelen * 2 <= buf.Size)
        {
            nDefaultName = Encoding.Unicode.GetString(buf.Data, buf.Index, namelen * 2);
            buf.Index += namelen * 2;
        }
        return nDefaultName;
    }

    /// <summary>
    /// Fills the public fields of obj from buf; this is the top of the decode recursion that Get
    /// uses for composite types. Arrays go to DecodeArray and nested objects to GetStrToTypeData2,
    /// and each result is stored back with SetValue. It returns false on null obj or at the first
    /// exception, leaving earlier fields set and Index wherever reading stopped.
    /// </summary>
    private bool GetStrToTypeData(ref object obj, ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 tpye 型態資
        if (obj == null)
        {
            return false;
        }
        FieldInfo[] fields = obj.GetType().GetFields();
        for (int i = 0; i < fields.Length; i++)
        {
            try
            {
                if (!DecodeField(ref obj, fields[i], ref buf))
                {
                    if (fields[i].FieldType.IsArray)
                    {
                        Array arayData = DecodeArray(obj, fields[i], ref buf);
                        fields[i].SetValue(obj, arayData);
                    }
                    else
                    {
                        object tempObj = fields[i].GetValue(obj);
                        GetStrToTypeData2(ref tempObj, fields[i], ref buf);
                        fields[i].SetValue(obj, tempObj);
                    }
                }
            }
            catch
            {
                Debug.Log(fields[i].Name + " Com_Socket DeFieldToObj error");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Decodes a nested object one level down. Callers reach it only after DecodeField failed for
    /// the same field, so the first call matches no primitive case and reads nothing for struct or
    /// class types. The loop then fills each field of the nested type, passing arrays to
    /// DecodeArray2 and deeper objects to GetStrToTypeData3.
    /// </summary>
    private void GetStrToTypeData2(ref object obj, FieldInfo info, ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 tpye 型態資

        if (obj == null)
        {
            return;
        }

        if (!DecodeField(ref obj, info, ref buf))
        {
            FieldInfo[] fields = info.FieldType.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                try
                {
                    if (!DecodeField(ref obj, fields[i], ref buf))
                    {
                        if (fields[i].FieldType.IsArray)
                        {
                            Array arayData = DecodeArray2(obj, fields[i], ref buf);
                            fields[i].SetValue(obj, arayData);
                        }
                        else
                        {
                            object tempObj = fields[i].GetValue(obj);
                            GetStrToTypeData3(ref tempObj, fields[i], ref buf);
                            fields[i].SetValue(obj, tempObj);
                        }
                    }
                }
                catch
                {
                    Debug.Log(fields[i].Name + " Com_Socket GetStrToTypeData2 error");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Third level of object decoding; arrays go to DecodeArray3 and deeper objects to
    /// GetStrToTypeData4.
    /// </summary>
    private void GetStrToTypeData3(ref object obj, FieldInfo info, ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 tpye 型態資

        if (obj == null)
        {
            return;
        }

        if (!DecodeField(ref obj, info, ref buf))
        {
            FieldInfo[] fields = info.FieldType.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                try
                {
                    if (!DecodeField(ref obj, fields[i], ref buf))
                    {
                        if (fields[i].FieldType.IsArray)
                        {
                            Array arayData = DecodeArray3(obj, fields[i], ref buf);
                            fields[i].SetValue(obj, arayData);
                        }
                        else
                        {
                            object tempObj = fields[i].GetValue(obj);
                            GetStrToTypeData4(ref tempObj, fields[i], ref buf);
                            fields[i].SetValue(obj, tempObj);
                        }
                    }
                }
                catch
                {
                    Debuger.Log(fields[i].Name + " Com_Socket GetStrToTypeData3 error");
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Deepest object level: stops at the first field that cannot be decoded directly, leaving that
    /// field and later ones untouched.
    /// </summary>
    private void GetStrToTypeData4(ref object obj, FieldInfo info, ref TByteArray buf)
    {
        // 取出 buf 中,index 指定位置的 tpye 型態資

        if (obj == null)
        {
            return;
        }

        if (!DecodeField(ref obj, info, ref buf))
        {
            FieldInfo[] fields = info.FieldType.GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                try
                {
                    if (!DecodeField(ref obj, fields[i], ref buf))
                    {
                        Debuger.Log(fields[i].Name + " Com_Socket GetStrToTypeData4 decode error");
                        break;
                    }
                }
                catch
                {
                    Debuger.Log(fields[i].Name + " Com_Socket GetStrToTypeData4 error");
                    break;
                }
            }
        }

    }

    //------------------------------------------------------------

    private IEnumerator PolicyConnect()
    {
        // The flag is set to true and not changed, so the code below runs after one yield. It
        // closes any existing socket, then starts a background thread running ConnectProc so that
        // the blocking Connect call does not stall the main thread.
        bool PolicySuccess = true;

        yield return PolicySuccess;

        if (PolicySuccess)
        {
            if (mSocket != null)
            {
                Debuger.Log("mSocket policy disconnect");
                DisConnect();
            }
            try
            {
                // Only a failure to create or start the thread is caught here; connect errors are
                // handled inside ConnectProc.
                Thread connectthd = new Thread(ConnectProc);
                Debuger.Log(" connectthd.Start();");
                connectthd.Start();
            }
            catch
            {
                ConnectError = (int)EConnectError.ConnectError;
                Debuger.Log("@@@@@斷線了送不出去:" + ConnectError);
            }
        }
    }

    /// <summary>
    /// Runs on the background thread. It creates the socket if none exists, configures it and
    /// blocks in Connect; on failure it closes the socket and records ConnectingError.
    /// mIsConnecting is cleared at the end in both cases, and Update starts pumping once
    /// mSocket.Connected becomes true.
    /// </summary>
    private void ConnectProc()
    {
        Debuger.Log("connectProc()");
        mIsConnecting = true;

        try
        {
            if (mSocket == null)
            {
                mSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // NoDelay turns off Nagle batching so small frames go out at once; the socket
                // buffer sizes match the local buffer capacities.
                mSocket.NoDelay = true;
                mSocket.ReceiveBufferSize = MAX_REC_BUFFER;
                mSocket.SendBufferSize = MAX_SEND_BUFFER;
            }
            Debuger.Log("mSocket.Connect(mConnectIP, mConnectPort):" + mConnectIP + " " + mConnectPort);
            mSocket.Connect(mConnectIP, mConnectPort);
        }
        catch
        {
            DisConnect();
            ConnectError = (int)EConnectError.ConnectingError;
            Debuger.Log("自己的網路斷線了@@@@@@@送不出去:" + ConnectError);
        }
        Debuger.Log("mIsConnecting = false");
        mIsConnecting = false;
    }

    //------------------------------------------------------------

    private void ClearBuffer()
    {
        // Empties all three buffers by resetting their counters only; the backing arrays are
        // reused. It runs before connecting so that bytes from a previous connection are neither
        // parsed nor sent.
        mRec_Buffer.Index = 0;
        mRec_Buffer.Size = 0;
        mSend_Buffer.Index = 0;
        mSend_Buffer.Size = 0;
        mRemain_Send.Index = 0;
        mRemain_Send.Size = 0;
    }

    /// <summary>
    /// Starts a fresh connection: clears the buffers, then runs Connect through CoroutineManager.
    /// </summary>
    public void SocketConnect(string gsIp, int gsPort)
    {
        ClearBuffer();

        CoroutineManager.StartCoroutineEx(Connect(gsIp, gsPort));
    }

    /// <summary>
    /// Reconnects to the address stored by the last Connect, after clearing the buffers and ending
    /// any server wait.
    /// </summary>
    public void SocketReConnect()
    {
        Debuger.Log("111 mConnectIP: " + mConnectIP + " mConnectPort: " + mConnectPort);

        ClearBuffer();

        ChkReConnectToDo();

        if (mConnectIP != string.Empty && mConnectPort != 0)
        {
            CoroutineManager.StartCoroutineEx(Connect(mConnectIP, mConnectPort));
        }
    }

    public void ChkReConnectToDo()
    {
        TALRIVIAWaitSvrMgr.Inst.StopWaitServer();
    }

    /// <summary>
    /// Coroutine that starts a connection attempt unless one is already running. ORing in
    /// myLevelRecord.ischangeIP means that flag also blocks the attempt, and it leaves
    /// mIsConnecting true. Otherwise the coroutine stores the address, starts the server-wait state
    /// with arguments 1 and 1, and runs PolicyConnect.
    /// </summary>
    public IEnumerator Connect(string gsIp, int gsPort)
    {
        mIsConnecting |= myLevelRecord.ischangeIP;
        Debuger.Log("@@@@@@@@@*****222*******");
        if (mIsConnecting)
        {
            yield break;
        }

        mConnectIP = gsIp;
        mConnectPort = gsPort;

        Debuger.Log("@@@@@@@@@************");

        TALRIVIAWaitSvrMgr.Inst.StartWaitServer(1, 1);

        yield return PolicyConnect();
    }

    /// <summary>
    /// Closes and drops the socket if one exists. Exceptions from Shutdown and Disconnect are
    /// ignored so that Close still runs. mIsConnecting is cleared in every case, while the buffers
    /// and ConnectError are left unchanged.
    /// </summary>
    public void DisConnect()
    {
        if (mSocket != null)
        {
            try
            {
                mSocket.Shutdown(SocketShutdown.Both);
                mSocket.Disconnect(false);
            }
            catch { }
            mSocket.Close();
            mSocket = null;
        }
        mIsConnecting = false;
    }

    /// <summary>
    /// Frames the current payload and queues it for CheckRemainSend. Frame layout: marker 7F 80,
    /// 2-byte total length, Kind1, Kind2, payload, all XORed with 0x63. Example: a 4-byte payload
    /// gives a 10-byte frame starting 7F 80 0A 00 before masking on a little-endian platform. If
    /// the pending buffer lacks room, one flush is tried; if room is still short, the connection is
    /// closed with SendMsgError. The payload buffer is reset even when nothing was queued.
    /// </summary>
    private void InternalSendMsg(byte Kind1, byte Kind2)
    {
        if (mSocket != null && mSocket.Connected)
        {
            int size = 2 * 3 + mSend_Buffer.Size;
            byte[] _data = new byte[size];
            _data[0] = COMMAND_HEADER_BYTE1;
            _data[1] = COMMAND_HEADER_BYTE2;
            // Copies the first two bytes of the int length's BitConverter form; on a little-endian
            // platform these are the low 16 bits of the length.
            Array.Copy(BitConverter.GetBytes(_data.Length), 0, _data, 2, 2);
            _data[4] = Kind1;
            _data[5] = Kind2;
            Array.Copy(mSend_Buffer.Data, 0, _data, 6, mSend_Buffer.Size);
            for (int i = 0; i < _data.Length; ++i)
            {
                _data[i] ^= COMMAND_XOR_BYTE;
            }

            if (mRemain_Send.Data.Length < mRemain_Send.Size + _data.Length)
            {
                CheckRemainSend();
            }
            if (mRemain_Send.Data.Length >= mRemain_Send.Size + _data.Length)
            {
                Array.Copy(_data, 0, mRemain_Send.Data, mRemain_Send.Size, _data.Length);
                mRemain_Send.Size += _data.Length;
            }
            else
            {
                DisConnect();
                ConnectError = (int)EConnectError.SendMsgError;
                Debuger.Log("協定號送不出去 : " + ConnectError);
            }
        }

        mSend_Buffer.Size = 0;
    }

    /// <summary>
    /// Coroutine that retries a transaction frame every frame until CanSendTransaction holds and
    /// the frame fits into the pending buffer. After waitsec seconds of scaled game time it gives
    /// up and reports the message numbers through SendMsgError. The frame array belongs to this
    /// coroutine, so the payload buffer can be reused in the meantime.
    /// </summary>
    private IEnumerator WaitSendTransaction(byte[] data, int len, float waitsec, int main, int sub)
    {
        float deadline = Time.time + waitsec;

        while (true)
        {
            if (deadline < Time.time)
            {
                myLevelRecord.Current.SendMsgError(main, sub);
                yield break;
            }

            // 檢查能否傳送
            if (CanSendTransaction() && mRemain_Send.Data.Length >= mRemain_Send.Size + len)
            {
                Array.Copy(data, 0, mRemain_Send.Data, mRemain_Send.Size, len);
                mRemain_Send.Size += len;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Marks the message pairs that go through the retrying path: (2,10), (4,1), (4,3), (4,5), and
    /// every Kind2 under Kind1 15 except 21 and 22. Example: (15,7) is a transaction, while (15,21)
    /// and (3,1) are not.
    /// </summary>
    public bool isTransactionMsg(byte Kind1, byte Kind2)
    {
        bool isTransaction = false;

        switch (Kind1)
        {
            case 2:
                switch (Kind2)
                {
                    case 10: isTransaction = true; break;
                }
                break;

            case 4:
                switch (Kind2)
                {
                    case 1:
                    case 3:
                    case 5: isTransaction = true; break;
                }
                break;

            case 15:
                switch (Kind2)
                {
                    case 21:
                    case 22: break;
                    default: isTransaction = true; break;
                }
                break;
        }

        return isTransaction;
    }

    /// <summary>
    /// True only with a connected socket, no recorded error, and a login status of Connected,
    /// Success, Failed or EnterGame.
    /// </summary>
    public bool CanSendMsg()
    {
        bool canSend = false;

        if (mSocket != null && mSocket.Connected && mConnectError == (int)EConnectError.None)
        {
            switch (myLevelRecord.Current.loginStatus)
            {
                case myLevelRecord.LoginStatus.Connected:
                case myLevelRecord.LoginStatus.Success:
                case myLevelRecord.LoginStatus.Failed:
                case myLevelRecord.LoginStatus.EnterGame: canSend = true; break;
            }
        }

        return canSend;
    }

    /// <summary>
    /// Stricter than CanSendMsg: a transaction frame is queued only when the login status is
    /// EnterGame.
    /// </summary>
    public bool CanSendTransaction()
    {
        bool canSend = false;

        if (mSocket != null && mSocket.Connected && mConnectError == (int)EConnectError.None)
        {
            switch (myLevelRecord.Current.loginStatus)
            {
                case myLevelRecord.LoginStatus.EnterGame: canSend = true; break;
            }
        }
        return canSend;
    }

    /// <summary>
    /// Sends the payload built with Push. Transaction messages are framed at once and either queued
    /// now or handed to WaitSendTransaction, which retries for up to data_invalid_sec seconds.
    /// Other messages go through InternalSendMsg, which queues them only while connected. Both
    /// paths reset the payload buffer, so every message needs its own Push calls.
    /// </summary>
    public void SendMsg(byte Kind1, byte Kind2)
    {
        if (isTransactionMsg(Kind1, Kind2))
        {
            // 這些交易型封包要特別處理,一定要送得出去
            // 進 sendbuffer 不送
            int size = 2 * 3 + mSend_Buffer.Size;
            // The framing repeats InternalSendMsg so that the masked frame exists as its own
            // array, which can outlive this call.
            byte[] _data = new byte[size];
            _data[0] = COMMAND_HEADER_BYTE1;
            _data[1] = COMMAND_HEADER_BYTE2;
            Array.Copy(BitConverter.GetBytes(_data.Length), 0, _data, 2, 2);
            _data[4] = Kind1;
            _data[5] = Kind2;
            Array.Copy(mSend_Buffer.Data, 0, _data, 6, mSend_Buffer.Size);
            for (int i = 0; i < _data.Length; ++i)
            {
                _data[i] ^= COMMAND_XOR_BYTE;
            }

            if (CanSendTransaction())
            {
                if (mRemain_Send.Data.Length < mRemain_Send.Size + _data.Length)
                {
                    // 目前待送封包的空間不足, 先送一次
                    CheckRemainSend();
                }

                if (mRemain_Send.Data.Length >= mRemain_Send.Size + _data.Length)
                {
                    Array.Copy(_data, 0, mRemain_Send.Data, mRemain_Send.Size, _data.Length);
                    mRemain_Send.Size += _data.Length;
                }
                else
                {
                    StartCoroutine(WaitSendTransaction(_data, _data.Length, data_invalid_sec, Kind1, Kind2));
                }
            }
            else
            {
                // Requests a game-server reconnect when there is no socket, an error is recorded,
                // or the last heartbeat is more than 40 seconds old by realtimeSinceStartup. The
                // frame is queued for retry in either case.
                if (mSocket == null || mConnectError != (int)EConnectError.None || (myLevelRecord.heartBeatTime + 40 < Time.realtimeSinceStartup))
                {
                    myLevelRecord.Current.ReConnectGS();
                }

                StartCoroutine(WaitSendTransaction(_data, _data.Length, data_invalid_sec, Kind1, Kind2));
            }

            mSend_Buffer.Size = 0;
        }
        else
        {
            // 這些非交易型封包要當場送,送不出去就算了
            InternalSendMsg(Kind1, Kind2);
        }
    }

    /// <summary>
    /// Appends a value to the payload, choosing the writer by the generic type T. Types without
    /// their own case, structs and classes among them, go to PushType. An exception is logged and
    /// the value is skipped.
    /// </summary>
    public void Push<T>(T aValue)
    {
        // 把資料放入 send buffer
        object aObject = aValue;
        try
        {
            if (typeof(T) == typeof(bool))
            {
                PushBool((bool)aObject);
            }
            else if (typeof(T) == typeof(byte))
            {
                PushByte((byte)aObject);
            }
            else if (typeof(T) == typeof(UInt16))
            {
                PushWord((UInt16)aObject);
            }
            else if (typeof(T) == typeof(UInt32))
            {
                PushDWord((UInt32)aObject);
            }
            else if (typeof(T) == typeof(Int32))
            {
                PushDWord((Int32)aObject);
            }
            else if (typeof(T) == typeof(UInt64))
            {
                PushULong((UInt64)aObject);
            }
            else if (typeof(T) == typeof(double))
            {
                PushDouble((double)aObject);
            }
            else if (typeof(T) == typeof(string))
            {
                PushString((string)aObject);
            }
            else
            {
                PushType(aObject);
            }
        }
        catch
        {
            Debug.Log("Com_Socket Push error : " + typeof(T));
        }
    }

    /// <summary>
    /// Reads a primitive or a string of type T from buf at buf.Index and advances Index. For other
    /// types the null object makes GetStrToTypeData return false at once, so use the overload that
    /// takes an instance.
    /// </summary>
    public T Get<T>(ref TByteArray buf)
    {
        return (T)GetData<T>(null, ref buf);
    }

    /// <summary>
    /// Composite types fill the given instance's public fields. For a struct T the filled value is
    /// a boxed copy, so use the return value rather than the argument.
    /// </summary>
    public T Get<T>(T aObject, ref TByteArray buf)
    {
        return (T)GetData<T>(aObject, ref buf);
    }

    /// <summary>
    /// Dispatches on T for reading; it mirrors the Push writers and adds sbyte, Int16, Int32 and
    /// Single. On an exception the object passed in is returned unchanged.
    /// </summary>
    private object GetData<T>(object aObject, ref TByteArray buf)
    {
        try
        {
            if (typeof(T) == typeof(bool))
            {
                byte i = GetBufToByte(ref buf);
                return i == 1 ? true : false;
            }
            else if (typeof(T) == typeof(byte))
            {
                return GetBufToByte(ref buf);
            }
            else if (typeof(T) == typeof(sbyte))
            {
                return GetBufToSByte(ref buf);
            }
            else if (typeof(T) == typeof(UInt16))
            {
                return GetBufToWord(ref buf);
            }
            else if (typeof(T) == typeof(Int16))
            {
                return GetBufToShort(ref buf);
            }
            else if (typeof(T) == typeof(UInt32))
            {
                return GetBufToDWord(ref buf);
            }
            else if (typeof(T) == typeof(Int32))
            {
                return GetBufToInt(ref buf);
            }
            else if (typeof(T) == typeof(Single))
            {
                return GetBufToFloat(ref buf);
            }
            else if (typeof(T) == typeof(UInt64))
            {
                return GetBufToULong(ref buf);
            }
            else if (typeof(T) == typeof(double))
            {
                return GetBufToDouble(ref buf);
            }
            else if (typeof(T) == typeof(string))
            {
                return GetBufToStr(ref buf);
            }
            else
            {
                GetStrToTypeData(ref aObject, ref buf);

                return aObject;
            }
        }
        catch
        {
            Debug.Log("Com_Socket GetData error : " + typeof(T));

            return aObject;
        }
    }

    /// <summary>
    /// False when there is no socket; otherwise the socket's own Connected flag, which reflects the
    /// most recent operation rather than a live check.
    /// </summary>
    public bool Connected
    {
        get
        {
            if (mSocket == null)
            {
                return false;
            }

            return mSocket.Connected;
        }
    }

    /// <summary>
    /// True from the start of ConnectProc until it finishes or DisConnect runs, and also after
    /// Connect ORs in myLevelRecord.ischangeIP.
    /// </summary>
    public bool Connecting
    {
        get
        {
            return mIsConnecting;
        }
    }

    /// <summary>
    /// Written by the send, receive and connect failure paths; any value other than
    /// EConnectError.None blocks CanSendMsg and CanSendTransaction.
    /// </summary>
    public int ConnectError
    {
        get
        {
            return mConnectError;
        }

        set
        {
            mConnectError = value;
        }
    }

    public string ConnectIp
    {
        get
        {
            return mConnectIP;
        }
    }
}
