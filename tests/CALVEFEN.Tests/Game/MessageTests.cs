using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>
/// The first scene connected to a socket the test holds, which speaks for the server: what it
/// writes is read by DataNetwork, parsed by DataNetworkManager and dispatched to the messages.
/// </summary>
public class MessageTests : IDisposable
{
	const ulong Key = 0x1234_5678_1ABC_DEF0;
	readonly Socket m_server;
	readonly DataNetworkManager m_network;

	public MessageTests()
	{
		EngineHost.Reset();
		TcpListener listener = new TcpListener(IPAddress.Loopback, 17800);
		listener.Start();
		UnityEngine.Object.Instantiate(Resources.Load("GameApp"));
		UnityEngine.Object.Instantiate(Resources.Load("MenuUIRoot"));
		RunFramesUntil(() => listener.Pending());
		Assert.True(listener.Pending());
		m_server = listener.AcceptSocket();
		listener.Stop();
		m_network = DataNetworkManager.Instance;
		RunFramesUntil(() => Singleton<DataNetwork>.Instance.IsConnected);
	}

	public void Dispose()
	{
		m_server.Close();
		EngineHost.FrameTime = 1f / 30f;
		// The notices' flags are static: left set, the next test's main menu would pop them.
		MsgPVPRecord.ShowRankRewardMenu = false;
		MsgLoginGift.delayShowLoginGift = false;
	}

	static byte[] Packet(ushort type, ushort action, params int[] body)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(ms);
		writer.Write((ushort)(8 + body.Length * 4));
		writer.Write((ushort)(body.Length * 4));
		writer.Write(type);
		writer.Write(action);
		foreach (int value in body)
		{
			writer.Write(value);
		}
		return ms.ToArray();
	}

	/// <summary>As the server sends after the handshake: CRC appended, all after the size encrypted.</summary>
	static byte[] Encrypted(byte[] plain, int crcSlip = 0)
	{
		byte[] packet = new byte[plain.Length + 2];
		plain.CopyTo(packet, 0);
		packet[0] += 2;
		int crc = CALVEFENCommon.CRC16(packet, 0, packet.Length - 2) + crcSlip;
		packet[packet.Length - 2] = (byte)crc;
		packet[packet.Length - 1] = (byte)(crc >> 8);
		CALVEFENCommon.CryptorEncoder(packet, 2, packet.Length, ref packet, BitConverter.GetBytes(Key));
		return packet;
	}

	void Push(params byte[][] packets)
	{
		m_server.Send(packets.SelectMany(p => p).ToArray());
	}

	void HandShake()
	{
		Push(Packet(MessageManager._MSG_HANDSHAKE, 0, unchecked((int)Key), (int)(Key >> 32)));
		RunFramesUntil(() => m_network.bHandShake);
	}

	/// <summary>Type and action of each packet the client has sent so far.</summary>
	List<(int type, int action)> Received()
	{
		Thread.Sleep(50);
		byte[] buffer = new byte[m_server.Available];
		List<(int, int)> packets = new List<(int, int)>();
		if (buffer.Length == 0)
		{
			return packets;
		}
		m_server.Receive(buffer);
		for (int i = 0; i < buffer.Length; i += BitConverter.ToUInt16(buffer, i))
		{
			packets.Add((BitConverter.ToUInt16(buffer, i + 4), BitConverter.ToUInt16(buffer, i + 6)));
		}
		return packets;
	}

	[Fact]
	public void TheHandshakeKeyIsAcknowledgedPlainAndLaterPacketsMustBeEncrypted()
	{
		MsgPVPRecord.ShowRankRewardMenu = false;
		MsgLoginGift.delayShowLoginGift = false;
		HandShake();
		Assert.True(m_network.bHandShake);
		Assert.Equal(BitConverter.GetBytes(Key), m_network.ShareKey);
		Assert.Contains((MessageManager._MSG_HANDSHAKE, 1), Received());

		// A plain packet now fails its check and is dropped; the encrypted one is applied.
		Push(Packet(MessageManager._MSG_LOGINGIFT, 1, 0), Encrypted(Packet(MessageManager._MSG_LEAVEWORDS, 2)));
		RunFramesUntil(() => MsgPVPRecord.ShowRankRewardMenu);
		Assert.True(MsgPVPRecord.ShowRankRewardMenu);
		Assert.False(MsgLoginGift.delayShowLoginGift);
	}

	[Fact]
	public void TheGamesOwnSamplePacketDecodesToASuccessfulSignIn()
	{
		// TestData's packet under its key: size 12, body 2, type 2001 (the login), action 1, body 00 00
		// and its CRC; read any other way it would be dropped.
		m_network.TestData();
		RunFramesUntil(() => GameApp.Instance.UserLogin);
		Assert.True(GameApp.Instance.UserLogin);
	}

	[Fact]
	public void APacketFailingItsCrcOrOfAnUnknownTypeIsDroppedAndTheNextIsStillApplied()
	{
		HandShake();
		MsgPVPRecord.ShowRankRewardMenu = false;
		MsgLoginGift.delayShowLoginGift = false;
		Push(Encrypted(Packet(MessageManager._MSG_LOGINGIFT, 1), 1), Encrypted(Packet(9999, 1, 5)), Encrypted(Packet(MessageManager._MSG_LEAVEWORDS, 2)));
		RunFramesUntil(() => MsgPVPRecord.ShowRankRewardMenu);
		Assert.True(MsgPVPRecord.ShowRankRewardMenu);
		Assert.False(MsgLoginGift.delayShowLoginGift);
		Assert.True(Singleton<DataNetwork>.Instance.IsConnected);
	}

	[Fact]
	public void APacketSplitAcrossTwoReadsIsAppliedOnceWhole()
	{
		HandShake();
		MsgLoginGift.delayShowLoginGift = false;
		byte[] packet = Encrypted(Packet(MessageManager._MSG_LOGINGIFT, 1));
		m_server.Send(packet, 0, 5, SocketFlags.None);
		EngineHost.RunFrames(5);
		Thread.Sleep(50);
		EngineHost.RunFrames(5);
		Assert.False(MsgLoginGift.delayShowLoginGift);
		m_server.Send(packet, 5, packet.Length - 5, SocketFlags.None);
		RunFramesUntil(() => MsgLoginGift.delayShowLoginGift);
		Assert.True(MsgLoginGift.delayShowLoginGift);
	}

	[Fact]
	public void TheServersNoticesSetTheFlagsTheMainMenuPopsUp()
	{
		HandShake();
		MsgPVPRecord.ShowRankRewardMenu = false;
		MsgLoginGift.delayShowLoginGift = false;
		Push(Encrypted(Packet(MessageManager._MSG_LOGINGIFT, 1)), Encrypted(Packet(MessageManager._MSG_LEAVEWORDS, 2)));
		RunFramesUntil(() => MsgLoginGift.delayShowLoginGift && MsgPVPRecord.ShowRankRewardMenu);
		Assert.True(ViewModel.Instance.IsNeedPopMenu());

		// The rank reward pops first; the login gift waits for the next pop.
		ViewModel.Instance.PopMenu();
		Assert.False(MsgPVPRecord.ShowRankRewardMenu);
		Assert.True(MsgLoginGift.delayShowLoginGift);
	}

	[Fact]
	public void TheServersAchievementQueryAddsANewGroupAndUpdatesAKnownOne()
	{
		HandShake();
		CALVEFEN.PlayerProfile profile = GameApp.Instance.Profile;
		int count = profile.Achievement.Count;
		int known = profile.Achievement[0].GroupIndex;
		Push(Encrypted(Packet(MessageManager._MSG_ACHIEVEMENT, 0, 77, 1, 9, 1)), Encrypted(Packet(MessageManager._MSG_ACHIEVEMENT, 0, known, 2, 30, 1)));
		RunFramesUntil(() => profile.GetAchievementInfoByGourpIndex(77) != null && profile.Achievement[0].CurrentValue == 30);

		Assert.Equal(count + 1, profile.Achievement.Count);
		Assert.Equal(9, profile.GetAchievementInfoByGourpIndex(77).CurrentValue);
		Assert.Equal(2, profile.Achievement[0].DetaiIndex);
		Assert.Equal(1, profile.Achievement[0].RewardIndex);
	}

	[Fact]
	public void AnOpenActivityOpensTheCasinoEntryAndItsTakenGiftClosesIt()
	{
		HandShake();
		CCasinoMenuContext.m_bActiveOpen = false;
		Push(Encrypted(Packet(MessageManager._MSG_ACTIVITY_GET, 1, 1000, 1, 0)));
		RunFramesUntil(() => CCasinoMenuContext.m_bActiveOpen);
		Assert.True(CCasinoMenuContext.m_bActiveOpen);

		new MsgActivityGet().SendActivity();
		Assert.Contains((MessageManager._MSG_ACTIVITY_GET, 2), Received());
		Push(Encrypted(Packet(MessageManager._MSG_ACTIVITY_GET, 2, 1000, 0, 0)));
		CCasinoMenuContext casino = ViewModel.Instance.Context.casinoMenu;
		RunFramesUntil(() => casino.bActiveComplete);
		EngineHost.RunFrame();
		Assert.False(CCasinoMenuContext.m_bActiveOpen);
		Assert.False(casino.bActiveOpen);
		Assert.Equal(GameApp.Instance.LocalizationEx["Casino.ActivitySucc"], MessageMenu.Instance.m_label.text);
	}

	[Fact]
	public void WhileConnectedATickGoesOutEveryTenSeconds()
	{
		EngineHost.FrameTime = 4f;
		Received();
		// 36 s: a tick on the first frame past 10 s, then every third frame.
		EngineHost.RunFrames(9);
		Assert.Equal(3, Received().Count(p => p.type == MessageManager._MSG_TICK));
	}
}
