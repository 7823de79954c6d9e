using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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

	[Fact]
	public void ClientDecoderCutsJoinedAndSplitFramesAndDropsABadHeader()
	{
		TestGame.NewWorld();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			Task<TcpClient> accept = listener.AcceptTcpClientAsync();
			TALRIVIASocket.Inst.SocketConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
			Assert.True(UnityPlayer.RunUntil(delegate { return accept.IsCompleted && TALRIVIASocket.Inst.Connected; }, 5f));
			NetworkStream s = accept.Result.GetStream();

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
}
