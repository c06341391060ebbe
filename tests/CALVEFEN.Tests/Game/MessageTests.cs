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

	/// <summary>A role record of player 2 (the login's, action 0, or an update, action 2): no name, no exp or coins.</summary>
	static byte[] Role(ushort action, int level, int money, int guideStep)
	{
		int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return Encrypted(Packet(MessageManager._MSG_ROLEINFO, action, 2, 0, 0, 0, 0, 0, 0, 0, 0, level, 0, money, 0, guideStep, 0, 0, 0, now, 1));
	}

	[Fact]
	public void ANewPlayerPlaysTheTutorialThroughToItsWinAndTheLevelRiseOnTheScorePageShowsTheTips()
	{
		CALVEFEN.PlayerProfile profile = null;
		Level_Tutorial level = null;
		string printed = Printed(() =>
		{
			HandShake();
			// A new player's record, its forced guide at the first step, and the login's result.
			Push(Role(0, 1, 0, 0), Encrypted(Packet(MessageManager._MSG_FENRANIX_CONN, 1, 0)));
			RunFramesUntil(() => EngineHost.LoadedLevelName == "Tutorial");
			profile = GameApp.Instance.Profile;
			Assert.Equal("Tutorial", EngineHost.LoadedLevelName);
			Assert.True(profile.NewGuide);
			level = PlayTheTutorial();
		});
		Assert.DoesNotContain("global catch", printed);
		Assert.Equal(Level.GameResult.Win, level.Result);
		Assert.False(profile.NewGuide);

		// On the score page, the server's answer brings level 2: the level-up tips, then the Airstrike the
		// level unlocks, then the achievements to come; the page's buttons move on and close them.
		RunFramesUntil(() => ViewModel.Instance != null && ViewModel.Instance.GetMenu<LevelScoreMenu>().IsShow);
		Push(Role(2, 2, 50, 1));
		GTipsContext tips = ViewModel.Instance.Context.tipsUI;
		RunFramesUntil(() => GameUIAPI.GetRootPanel("Panel-LevelUpTips").activeSelf);
		Assert.True(GameUIAPI.GetRootPanel("Panel-LevelUpTips").activeSelf);
		Assert.Equal("1", tips.LevUpTipList.Rows.GetItem(0).Text);
		EngineHost.RunFrames(20);
		Assert.Equal(new[] { "2", "50" }, new[] { tips.LevUpTipList.Rows.GetItem(4).Text, tips.LevUpTipList.Rows.GetItem(6).Text });
		GTipsMenu menu = ViewModel.Instance.GetMenu<GTipsMenu>();
		menu.OnBtnFunc();
		Assert.True(GameUIAPI.GetRootPanel("Panel-ItemUnLock").activeSelf);
		Assert.Equal("Airstrike", tips.TipsInventory.GetItem(0).Name);
		// Back on the main menu the forced guide begins.
		Assert.True(GameApp.Instance.transform.Find("Guide/DOCK1_OUT/1").gameObject.activeSelf);
		menu.OnBtnFunc();
		Assert.True(GameUIAPI.GetRootPanel("Panel-FuncUnLock").activeSelf);
		Assert.Equal("Next: AWARD", tips.Tips2);
		menu.OnBtnFunc();
		Assert.Equal(new[] { "Panel-Background", "Panel-Mainmenu", "Panel-playerinfo" }, ShownPanels());
	}

	/// <summary>
	/// The tutorial's scene, played as a new player does, until its win: the test's socket answers as the server.
	/// </summary>
	Level_Tutorial PlayTheTutorial()
	{
		// What the tutorial's scene holds: the opening story, the guide and its talks, the walk's four checkpoints
		// (trigger boxes), the tactics view, the recruit and the closing cutscene.
		GameObject story = new GameObject("FirstStory");
		story.transform.parent = new GameObject("ApertureManager").AddComponent<ApertureManager>().transform;
		story.SetActive(false);
		new GameObject("NewGuideHelper").AddComponent<NewGuideHelper>();
		NewGuideTalkManager talks = new GameObject("Talks").AddComponent<NewGuideTalkManager>();
		foreach (string step in Enum.GetNames(typeof(NewGuideHelper.Step)).Append("Thanks"))
		{
			GameObject talk = new GameObject(step);
			talk.transform.parent = talks.transform;
			talk.SetActive(false);
		}
		Func<string, bool> talked = step => talks.transform.Find(step).gameObject.activeSelf;
		Vector3[] checkpoints = Enumerable.Range(1, 4).Select(i => new Vector3(-10f, 0f, 5f * i)).ToArray();
		foreach (Vector3 point in checkpoints)
		{
			GameObject checkpoint = new GameObject("Checkpoint");
			checkpoint.transform.position = point;
			checkpoint.transform.localScale = new Vector3(2f, 2f, 2f);
			checkpoint.AddComponent<BoxCollider>().isTrigger = true;
			checkpoint.AddComponent<RookieFirstPoint>();
		}
		TacticsViewOverTheGround();
		Level_Tutorial level = LevelObject<Level_Tutorial>(l => l.m_refFinishTime = 300);
		Npc recruit = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Npc"), new Vector3(6f, 0f, 0f), Quaternion.identity)).GetComponent<Npc>();
		ThirdStoryCutsceneEvent cutscene = new GameObject("ThirdStory").AddComponent<ThirdStoryCutsceneEvent>();
		EngineHost.RunFrames(2);
		Assert.True(story.activeSelf);
		Assert.Same(recruit, level.Npc);

		// The story over, the paused level teaches firing, then reloading, and play goes on.
		story.SetActive(false);
		EngineHost.RunFrames(1);
		Assert.True(level.PAUSE);
		Assert.True(talked("Fire"));
		FpsMenuUi fps = level.FpsUI;
		Assert.True(fps.ShowFireButton);
		fps.OnBtnFire(true);
		fps.OnBtnFire(false);
		Assert.True(talked("Reload"));
		fps.OnBtnReload();
		EngineHost.RunFrames(2);
		Assert.False(level.PAUSE);
		Assert.True(talked("StageOne"));

		// A second on, the level's first picture marks stage one; the prop bar stays hidden after it.
		RunFramesUntil(() => level.PAUSE);
		Tap();
		Assert.True(fps.Step1);
		Assert.False(level.PAUSE);
		Assert.False(GameUIAPI.GetRootPanel("Panel-PropItems").activeSelf);

		// The four checkpoints, walked into one after another, lead to the towers.
		Transform player = level.Player.transform;
		foreach (Vector3 point in checkpoints)
		{
			Vector3 from = player.position;
			for (int i = 1; i <= 10; i++)
			{
				player.position = Vector3.Lerp(from, point, i / 10f);
				EngineHost.RunFrame();
			}
		}
		Assert.True(talked("UseOutTower"));
		// The first zombie's picture marks stage two, which keeps the prop bar up: the tutorial's three towers.
		player.position = Vector3.zero;
		SceneObject<Spawner>("Spawner", s =>
		{
			s.m_propertyAdjust = new[] { new Spawner.PropertyAdjust { prefab = "Zombie" } };
			s.m_totality = s.m_maxAlive = 1;
			s.transform.position = new Vector3(0f, 0f, 15f);
		});
		RunFramesUntil(() => level.PAUSE);
		Tap();
		Assert.True(GameUIAPI.GetRootPanel("Panel-PropItems").activeSelf);
		PropInGame towers = fps.PropsSet.GetItem(0);
		Assert.Equal(new[] { "CannonTower", "3" }, new[] { towers.PropIcon, towers.PropCount });

		// The three towers, put down one after another, end the out-tower step; the server refuses the use of a
		// prop it doesn't hold. Back from the tactics view the guide is over.
		TapSlot(level, "Panel-PropItems", 0);
		for (int i = 0; i < 3; i++)
		{
			Drag(OnScreen(new Vector3(i * 2f, 0f, 5f)));
			Push(Encrypted(Packet(MessageManager._MSG_ITEMINFO, 1, 1)));
			RunFramesUntil(() => !MsgItemInfo.IsSendingUseItem);
		}
		Assert.Equal(3, level.Player.m_layerTacticsView.Turrets.Count());
		Assert.True(talked("TurretBack"));
		fps.OnBack();
		EngineHost.RunFrames(2);
		Assert.True(talked("End"));

		// The closing cutscene: the player, in third person, and the recruit walk together; their meeting completes
		// the tutorial, whose next guide step goes to the server, which answers with the role record.
		cutscene.WalkTogether();
		RunFramesUntil(() => GuideComm.Instance.ForStep == (int)GUIDE_FORCE_STEP.DOCK1_OUT);
		Assert.True(talked("Thanks"));
		Assert.Contains((MessageManager._MSG_ROLEINFO, 1), Received());
		Push(Role(2, 1, 0, (int)GUIDE_FORCE_STEP.DOCK1_OUT));
		RunFramesUntil(() => level.Result != Level.GameResult.Pending);
		return level;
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
