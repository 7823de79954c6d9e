using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The client's own frame decoder (TALRIVIASocket) fed crafted bytes by a bare listener; the heartbeat echo shows what it read.
public class NetTests
{
	static byte[] Beat(int value)
	{
		return GameServer.Frame.Encode(1, 9, BitConverter.GetBytes(value));
	}

	static void Write(NetworkStream s, params byte[][] parts)
	{
		byte[] all = parts.SelectMany(p => p).ToArray();
		s.Write(all, 0, all.Length);
		UnityPlayer.RunFor(0.1f);
	}

	// The game's socket connected to the listener; the listener's side of it.
	static NetworkStream Connect(TcpListener listener)
	{
		Task<TcpClient> accept = listener.AcceptTcpClientAsync();
		TALRIVIASocket.Inst.SocketConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
		Assert.True(UnityPlayer.RunUntil(delegate { return accept.IsCompleted && TALRIVIASocket.Inst.Connected; }, 5f));
		return accept.Result.GetStream();
	}

	[Fact]
	public void ClientDecoderCutsJoinedAndSplitFramesAndDropsABadHeader()
	{
		TestGame.NewWorld();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			NetworkStream s = Connect(listener);

			Write(s, Beat(1), Beat(2));                                        // joined
			byte[] b3 = Beat(3);
			Write(s, b3.Take(3).ToArray());                                    // split inside the header
			Write(s, b3.Skip(3).Take(5).ToArray());                            // and inside the payload
			Write(s, b3.Skip(8).ToArray());
			byte[] bad = Beat(4);
			bad[0] ^= 0xFF;
			Write(s, bad, Beat(5));                                            // a bad header drops what is buffered
			Write(s, Beat(6));
			Write(s, bad.Take(3).ToArray());                                   // a bad header that comes in a short piece
			Write(s, Beat(7));
			Write(s, Beat(8));

			GameServer.FrameDecoder dec = new GameServer.FrameDecoder();
			List<int> echoes = new List<int>();
			byte[] buf = new byte[4096];
			UnityPlayer.RunUntil(delegate
			{
				while (s.DataAvailable)
					foreach (var f in dec.Feed(buf, s.Read(buf, 0, buf.Length)))
						echoes.Add(BitConverter.ToInt32(f.Payload, 0));
				return echoes.Count >= 5;
			}, 2f);
			Assert.Equal(new[] { 1, 2, 3, 6, 8 }, echoes);
		}
		finally
		{
			TALRIVIASocket.Inst.DisConnect();
			listener.Stop();
		}
	}

	struct Leaf { public UInt16 w; }
	struct Branch { public byte b; public Leaf[] leaves; }
	struct Packet
	{
		public bool[] flags;
		public UInt16[] words;
		public UInt32[] dwords;
		public Branch[] branches;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)] public string code;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)] public string none;
		public byte end;
	}
	struct Flags { public bool[] flags; public byte end; }

	// The reflective struct path: array fields, nested struct arrays and fixed-size strings keep the packet's layout.
	[Fact]
	public void ClientStructCodecWritesAndReadsArrayAndFixedStringFields()
	{
		TestGame.NewWorld();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			NetworkStream s = Connect(listener);

			Packet p = new Packet();
			p.flags = new[] { true, false, true };
			p.words = new UInt16[] { 0x0102, 0x0304 };
			p.dwords = new UInt32[] { 0x05060708 };
			p.branches = new[] { new Branch { b = 9, leaves = new[] { new Leaf { w = 0x0A0B } } }, new Branch { b = 12, leaves = new Leaf[0] } };
			p.code = "abcdef";                                                 // longer than its 4 bytes
			p.end = 0x7F;                                                      // p.none stays null
			TALRIVIASocket.Inst.Push(p);
			TALRIVIASocket.Inst.SendMsg(1, 9);

			GameServer.FrameDecoder dec = new GameServer.FrameDecoder();
			List<byte[]> got = new List<byte[]>();
			byte[] buf = new byte[4096];
			UnityPlayer.RunUntil(delegate
			{
				while (s.DataAvailable)
					foreach (var f in dec.Feed(buf, s.Read(buf, 0, buf.Length)))
						got.Add(f.Payload);
				return got.Count >= 1;
			}, 2f);
			Assert.Equal(new byte[] { 1, 0, 1, 2, 1, 4, 3, 8, 7, 6, 5, 9, 0x0B, 0x0A, 12, (byte)'a', 0, (byte)'b', 0, 0, 0, 0, 0, 0x7F }, got.Single());

			TByteArray read = new TByteArray(8);
			read.Data[0] = 1; read.Data[2] = 1; read.Data[3] = 0x7F;
			read.Size = 4;
			Flags back = new Flags();
			back.flags = new bool[3];
			back = TALRIVIASocket.Inst.Get(back, ref read);
			Assert.Equal(new[] { true, false, true }, back.flags);
			Assert.Equal(0x7F, back.end);
		}
		finally
		{
			TALRIVIASocket.Inst.DisConnect();
			listener.Stop();
		}
	}

	// A connect asked for while the connect thread still waits is ignored; it neither closes that socket nor opens another.
	[Fact]
	public void ASecondConnectWaitsForTheConnectStillRunning()
	{
		TestGame.NewWorld();
		TcpListener busy = new TcpListener(IPAddress.Loopback, 0);
		busy.Start(0);
		TcpClient filler = new TcpClient();
		filler.Connect((IPEndPoint)busy.LocalEndpoint);                       // fills busy's queue, so the game's connect waits
		TcpListener other = new TcpListener(IPAddress.Loopback, 0);
		other.Start();
		try
		{
			TALRIVIASocket.Inst.SocketConnect("127.0.0.1", ((IPEndPoint)busy.LocalEndpoint).Port);
			Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIASocket.Inst.Connecting; }, 5f));
			TALRIVIASocket.Inst.SocketConnect("127.0.0.1", ((IPEndPoint)other.LocalEndpoint).Port);
			UnityPlayer.RunFor(0.5f);
			Assert.False(other.Pending());

			busy.AcceptTcpClient().Close();                                    // the first connect goes through
			Assert.True(UnityPlayer.RunUntil(delegate { return TALRIVIASocket.Inst.Connected; }, 10f));
			Assert.Equal(0, TALRIVIASocket.Inst.ConnectError);
		}
		finally
		{
			TALRIVIASocket.Inst.DisConnect();
			filler.Close();
			busy.Stop();
			other.Stop();
		}
	}
}
