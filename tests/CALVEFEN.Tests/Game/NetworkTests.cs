using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	static void RunFramesUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			EngineHost.RunFrame();
			Thread.Sleep(5);
		}
	}

	[Fact]
	public void UseItem_GoesThroughDataNetworkAndTheServerStandInsAnswerIsApplied()
	{
		EngineHost.Reset();
		Thread server = new Thread(() => GameServer.Main(new[] { "17800", "30" }));
		server.IsBackground = true;
		server.Start();
		while (!IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == 17800))
		{
			Thread.Sleep(10);
		}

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
