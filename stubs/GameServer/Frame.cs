// Stand-in for the game's own server: its frame codec (7F 80, u16 length incl. header, main, sub, payload; every byte XOR 0x63).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public static class Frame
    {
        public const byte Xor = 0x63, Head1 = 0x7F, Head2 = 0x80;

        public static byte[] Encode(byte main, byte sub, byte[] payload)
        {
            byte[] f = new byte[6 + payload.Length];
            f[0] = Head1; f[1] = Head2;
            f[2] = (byte)f.Length; f[3] = (byte)(f.Length >> 8);
            f[4] = main; f[5] = sub;
            payload.CopyTo(f, 6);
            for (int i = 0; i < f.Length; i++) f[i] ^= Xor;
            return f;
        }
    }

    // Collects received bytes and cuts whole frames out of them, however the stream split or joined them.
    public class FrameDecoder
    {
        readonly List<byte> buf = new List<byte>();

        public List<(byte Main, byte Sub, byte[] Payload)> Feed(byte[] data, int count)
        {
            var frames = new List<(byte, byte, byte[])>();
            for (int i = 0; i < count; i++) buf.Add((byte)(data[i] ^ Frame.Xor));
            while (buf.Count >= 6)
            {
                int len = buf[2] | buf[3] << 8;
                if (buf[0] != Frame.Head1 || buf[1] != Frame.Head2 || len < 6) { buf.Clear(); break; } // bad header: drop what is buffered, as the client does
                if (buf.Count < len) break;
                frames.Add((buf[4], buf[5], buf.GetRange(6, len - 6).ToArray()));
                buf.RemoveRange(0, len);
            }
            return frames;
        }
    }

    // Payload writer: little-endian numbers, strings as u16 UTF-16 count + UTF-16LE.
    public class Packet
    {
        readonly MemoryStream ms = new MemoryStream();

        Packet Put(byte[] b) { ms.Write(b, 0, b.Length); return this; }
        public Packet U8(int v) { ms.WriteByte((byte)v); return this; }
        public Packet U16(int v) => Put(BitConverter.GetBytes((ushort)v));
        public Packet U32(uint v) => Put(BitConverter.GetBytes(v));
        public Packet I32(int v) => Put(BitConverter.GetBytes(v));
        public Packet Str(string s) { U16(s.Length); return Put(Encoding.Unicode.GetBytes(s)); }
        public Packet Bytes(byte[] b) => Put(b);
        public byte[] ToArray() => ms.ToArray();
    }

    // Payload reader; reading past the end gives zeros.
    public class PacketReader
    {
        readonly byte[] d;
        int pos;

        public PacketReader(byte[] data) { d = data; }
        public bool More => pos < d.Length;

        public byte[] Bytes(int n)
        {
            byte[] b = new byte[n];
            Array.Copy(d, pos, b, 0, Math.Min(n, d.Length - pos));
            pos = Math.Min(pos + n, d.Length);
            return b;
        }
        public byte U8() => Bytes(1)[0];
        public ushort U16() => BitConverter.ToUInt16(Bytes(2), 0);
        public uint U32() => BitConverter.ToUInt32(Bytes(4), 0);
        public int I32() => BitConverter.ToInt32(Bytes(4), 0);
        public string Str() => Encoding.Unicode.GetString(Bytes(U16() * 2));
    }
}
