using System.Threading;
using UnityEngine;
using Xunit;
using static LevelScene;

public class NetworkTests
{
	[Fact]
	public void UseItem_GoesThroughDataNetworkAndTheServerStandInsAnswerIsApplied()
	{
		EngineHost.Reset();
		Thread server = StartServer();

		new GameObject("GameApp").AddComponent<GameApp>();
		// GameApp.Start signs in as guest and starts the connection.
		DataNetworkManager network = new GameObject("Network").AddComponent<DataNetworkManager>();
		RunFramesUntil(() => network.bHandShake);
		Assert.True(network.bHandShake);

		bool? accepted = null;
		new MsgItemInfo().SendUseItem(7, 1, result => accepted = result);
		Assert.True(MsgItemInfo.IsSendingUseItem);
		// The answer comes encrypted with a CRC; a packet failing either would be dropped.
		RunFramesUntil(() => accepted != null);

		Assert.True(accepted);
		Assert.False(MsgItemInfo.IsSendingUseItem);
		network.Disconnect();
		Assert.True(server.Join(5000));
	}
}
