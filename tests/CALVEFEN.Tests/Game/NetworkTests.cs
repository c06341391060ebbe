/*
 * Starts the game against a local server thread and checks what signing in puts into the profile,
 * that a dropped link shows the reconnect menu until a new server is up, that item use is counted
 * by the server, and that a won level's stars and money are kept. Tests that start a server
 * disconnect and then join its thread with a 5 s limit.
 */
using System.Threading;
using CALVEFEN;
using UnityEngine;
using Xunit;
using static LevelScene;

/// <summary>
/// The first scene against the server stand-in: the sign-in and what the server's records bring.
/// </summary>
public class NetworkTests
{
	[Fact]
	public void SigningInFillsTheProfileAndADroppedLinkShowsReconnectUntilTheServerIsBack()
	{
		EngineHost.Reset();
		Thread server = StartServer(afterPrevious: true, seconds: 3);
		GameApp app = StartGame(() => GameApp.Instance.UserLogin);

		Assert.True(app.UserLogin);
		PlayerProfile profile = app.Profile;
		Assert.Equal("Guest", profile.Name);
		Assert.Equal(600, profile.Money);
		Assert.Equal(12, profile.Coins);
		Assert.Equal(3, profile.Level);
		Assert.True(profile.Items.Has("M4"));
		Assert.Equal(2, profile.Items.Find("Landmine").Count);

		// Its three seconds run out, the server drops the link.
		Assert.True(server.Join(5000));
		ReconnectMenu reconnect = ReconnectMenu.Instance;
		RunFramesUntil(() => reconnect.gameObject.activeSelf);
		Assert.True(reconnect.gameObject.activeSelf);
		Assert.False(Singleton<DataNetwork>.Instance.IsConnected);

		// A fresh server thread: the reconnect menu has to close and the handshake complete on
		// their own as frames run, with no further call from the test.
		server = StartServer();
		RunFramesUntil(() => !reconnect.gameObject.activeSelf && DataNetworkManager.Instance.bHandShake);
		Assert.False(reconnect.gameObject.activeSelf);
		Assert.True(DataNetworkManager.Instance.bHandShake);
		DataNetworkManager.Instance.Disconnect();
		Assert.True(server.Join(5000));
	}

	[Fact]
	public void UsingAPropTakesOneFromTheServersCountAndUsingMoreThanHeldIsRefused()
	{
		PlayerProfile profile = StartSignedIn().Profile;
		ItemBase landmine = profile.Items.Find("Landmine");

		bool? accepted = null;
		new MsgItemInfo().SendUseItem(landmine.ID, 1, result => accepted = result);
		// The flag is already set before any frame runs, so the reply only arrives once frames are
		// run.
		Assert.True(MsgItemInfo.IsSendingUseItem);
		RunFramesUntil(() => accepted != null);
		Assert.True(accepted);
		Assert.False(MsgItemInfo.IsSendingUseItem);
		// The record's 2 landmines less the 1 used leave 1.
		Assert.Equal(1, landmine.Count);

		accepted = null;
		// Asking for 2 while holding 1 is refused, and the count stays at 1.
		new MsgItemInfo().SendUseItem(landmine.ID, 2, result => accepted = result);
		RunFramesUntil(() => accepted != null);
		Assert.False(accepted);
		Assert.Equal(1, landmine.Count);
	}

	[Fact]
	public void AWonLevelsStarsAndItsMoneyAreKeptByTheServer()
	{
		Thread server = StartServer();
		Level_Defense level = PlayLevel(ready: () => GameApp.Instance.UserLogin);
		LevelTests.LandmineOnTheZombie(level);
		EngineHost.RunFrames(3);
		Assert.Equal(Level.GameResult.Win, level.Result);

		PlayerProfile.LevelRecord record = GameApp.Instance.Profile.GetLevelRecord(101);
		// StarFlag starts at 0 and only changes once the server's reply has been handled, so
		// frames run until it is set.
		RunFramesUntil(() => record.StarFlag != 0);
		Assert.NotEqual(0, record.StarFlag);
		Assert.Equal(level.FromStarFlag(), record.StarFlag);
		// The 10 the landmine's kill paid.
		Assert.Equal(610, GameApp.Instance.Profile.Money);
		DataNetworkManager.Instance.Disconnect();
		Assert.True(server.Join(5000));
	}
}
