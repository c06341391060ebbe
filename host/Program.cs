// Does the Unity player's part: creates what the game's first scene holds (the GameApp start
// object and the menu UI root, from their prefab descriptions), runs frames and shows the panels.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 60;
		EngineHost.LoadedLevelName = "MainMenu";
		UnityEngine.Object.Instantiate(Resources.Load("GameApp"));
		UnityEngine.Object.Instantiate(Resources.Load("MenuUIRoot"));
		// As the player does, one frame each frame time, so the network keeps pace with the game.
		for (int i = 0; i < frames; i++)
		{
			EngineHost.RunFrame();
			System.Threading.Thread.Sleep((int)(EngineHost.FrameTime * 1000));
		}

		Console.WriteLine("Panels shown after " + frames + " frames:");
		foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>())
		{
			Console.WriteLine("  " + panel.name);
		}
		return 0;
	}
}
