using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using CALVEFEN;
using UnityEngine;
using Xunit;

/// <summary>The scenes the game tests start from (the first scene, a level from the menu, level 101) and their small helpers.</summary>
internal static class LevelScene
{
	/// <summary>The first scene (the game and the menu), run until ready or, by default, for three frames.</summary>
	internal static GameApp StartGame(System.Func<bool> ready = null)
	{
		EngineHost.Reset();
		Object.Instantiate(Resources.Load("GameApp"));
		Object.Instantiate(Resources.Load("MenuUIRoot"));
		if (ready == null)
		{
			EngineHost.RunFrames(3);
		}
		else
		{
			RunFramesUntil(ready);
		}
		return GameApp.Instance;
	}

	/// <summary>The first scene with no server: the failed connection's notice, once up, is closed as the player closes it.</summary>
	internal static GameApp StartOffline()
	{
		StartGame(() => MessageMenu.Instance != null && MessageMenu.Instance.gameObject.activeSelf);
		MessageMenu.Instance.OnConfirm();
		return GameApp.Instance;
	}

	/// <summary>A level of the first chapter started from the prepare page (the first scene run as StartGame runs it, then inMenu):
	/// signed in, it is picked on the stage page; offline, whose player has no level to open that page, it is set as the page
	/// sets it. The test then builds the level's scene.</summary>
	internal static void StartLevel(int id, System.Func<bool> ready = null, System.Action inMenu = null)
	{
		GameUIRoot ui = StartGame(ready).GetViewModel().Context;
		inMenu?.Invoke();
		if (GameApp.Instance.UserLogin)
		{
			ui.mainMenu.OnBtnMission();
			ui.stageMenu.Levels.SelectItem(id - 101);
		}
		else
		{
			GameApp.Instance.Profile.currentLevelId = id;
		}
		ui.prepareMenu.OnBtnStart();
		EngineHost.RunFrames(1);
	}

	/// <summary>The menu's start button for a level, then the level object of its scene.</summary>
	internal static T StartLevel<T>(int id, System.Action<T> set) where T : Level
	{
		StartLevel(id);
		return LevelObject(set);
	}

	/// <summary>The level object of the scene, tagged "Level", with a born point; set fills its fields before it wakes.</summary>
	internal static T LevelObject<T>(System.Action<T> set) where T : Level
	{
		Transform bornPoint = new GameObject("BornPoint").transform;
		T level = SceneObject<T>("Level", l => { l.m_bornPoint = bornPoint; set(l); });
		level.tag = "Level";
		return level;
	}

	/// <summary>The menu's start button for level 101 (a defense level), then what its scene holds: a born point, the
	/// level object, a target to protect (at target) and a spawner of one enemy (the enemy prefab); the dialogue is
	/// tapped through. setUp runs once the scene is built, before the level starts; ready is what the first scene waits for, inMenu
	/// what the player does on the menu before.</summary>
	internal static Level_Defense PlayLevel(System.Action setUp = null, Vector3 target = default, string enemy = "Zombie", System.Func<bool> ready = null, System.Action inMenu = null)
	{
		StartLevel(101, ready, inMenu);
		Level_Defense level = LevelObject<Level_Defense>(l => l.m_refFinishTime = 300);
		SceneObject<Target>("Target", t => { t.m_maxHp = 100; t.transform.position = target; });
		SceneObject<Spawner>("Spawner", s =>
		{
			s.m_propertyAdjust = new[] { new Spawner.PropertyAdjust { prefab = enemy } };
			s.m_totality = s.m_maxAlive = 1;
			s.transform.position = new Vector3(0f, 0f, 10f);
		});
		if (setUp != null)
		{
			setUp();
		}
		EngineHost.RunFrames(4);
		Assert.Equal(new[] { "Panel-Talk" }, ShownPanels());
		// The level's dialogue, tapped through.
		level.ViewModelEx.Context.talkUI.OnHandle();
		level.ViewModelEx.Context.talkUI.OnHandle();
		EngineHost.RunFrames(2);
		return level;
	}

	/// <summary>The server stand-in on a background thread, once it listens on port 17800; afterPrevious first waits for the previous test's server to exit.
	/// It closes its client after the seconds given.</summary>
	internal static Thread StartServer(bool afterPrevious = false, int seconds = 30)
	{
		while (afterPrevious && Listening())
		{
			Thread.Sleep(10);
		}
		Thread server = new Thread(() => GameServer.Main(new[] { "17800", seconds.ToString() }));
		server.IsBackground = true;
		server.Start();
		while (!Listening())
		{
			Thread.Sleep(10);
		}
		return server;
	}

	/// <summary>The first scene with the server stand-in started first, once the guest has signed in.</summary>
	internal static GameApp StartSignedIn()
	{
		EngineHost.Reset();
		StartServer(afterPrevious: true);
		return StartGame(() => GameApp.Instance.UserLogin);
	}

	/// <summary>The Pistol, the store's first weapon, bought from the main menu with the server stand-in; back on the main menu.</summary>
	internal static void BuyThePistol()
	{
		ViewModel viewModel = GameApp.Instance.GetViewModel();
		viewModel.GetMenu<MainMenu>().OnBtnStore();
		viewModel.Context.storeMenu.Inventory.SelectItem(0);
		viewModel.GetMenu<StoreMenu>().OnBtnBuy();
		viewModel.GetMenu<StoreMenu>().SendBuyItem();
		RunFramesUntil(() => GameApp.Instance.Profile.Items.Has("Pistol"));
		MessageMenu.Instance.OnConfirm();
		viewModel.Context.storeMenu.OnBtnBack();
	}

	/// <summary>Whether something listens on the server's port, 17800.</summary>
	static bool Listening()
	{
		return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == 17800);
	}

	/// <summary>Frames, 5 ms apart so the network threads keep up, until done (at most 500).</summary>
	internal static void RunFramesUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			EngineHost.RunFrame();
			Thread.Sleep(5);
		}
	}

	/// <summary>The names of the UI panels shown, in ordinal order.</summary>
	internal static string[] ShownPanels()
	{
		return Object.FindObjectsOfType<UIPanel>().Select(p => p.name).OrderBy(n => n, System.StringComparer.Ordinal).ToArray();
	}

	/// <summary>A tap on the screen once taps are taken again.</summary>
	internal static void Tap()
	{
		EngineHost.RunFrames(16);
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrame();
	}

	/// <summary>A mouse click at the centre of a GUI rect (y down), taken by its layer the frame after.</summary>
	internal static void Click(Rect rect)
	{
		EngineHost.SetMousePosition(new Vector2(rect.x + rect.width / 2f, Screen.height - rect.y - rect.height / 2f));
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrames(2);
		EngineHost.SetMousePosition(Vector2.zero);
	}

	/// <summary>What is printed to standard output while act runs: the analytics stand-in prints each event it is given.</summary>
	internal static string Printed(System.Action act)
	{
		System.IO.TextWriter stdout = System.Console.Out;
		System.IO.StringWriter printed = new System.IO.StringWriter();
		System.Console.SetOut(printed);
		try
		{
			act();
		}
		finally
		{
			System.Console.SetOut(stdout);
		}
		return printed.ToString();
	}

	/// <summary>A tactics view over the ground: its camera 20 above the origin looking down, the turret map and the ground under it.</summary>
	internal static void TacticsViewOverTheGround()
	{
		SceneObject<TacticsView>("TacticsView", v =>
		{
			Child(v, "Camera", new Vector3(0f, 20f, 0f)).AddComponent<Camera>().transform.localEulerAngles = new Vector3(90f, 0f, 0f);
			Child(v, "CameraLimiter_A", new Vector3(-20f, 0f, -20f));
			Child(v, "CameraLimiter_B", new Vector3(20f, 30f, 20f));
			GameObject map = Child(v, "TurretMap", Vector3.zero);
			map.layer = StaticLayer.TurretMap;
			map.transform.localScale = new Vector3(40f, 0.2f, 40f);
			map.AddComponent<BoxCollider>();
			GameObject ground = Child(v, "Ground", new Vector3(0f, -1f, 0f));
			ground.layer = StaticLayer.Scene;
			ground.transform.localScale = new Vector3(40f, 1f, 40f);
			ground.AddComponent<BoxCollider>();
		});
	}

	internal static GameObject Child(Component parent, string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.position = position;
		return go;
	}

	/// <summary>Where the tactics camera (20 above the player, looking down, +z up the screen) shows a point of the ground.</summary>
	internal static Vector2 OnScreen(Vector3 ground)
	{
		float pixels = Screen.height / 2f / (20f * Mathf.Tan(30f * Mathf.Deg2Rad));
		return new Vector2(Screen.width / 2f + ground.x * pixels, Screen.height / 2f + ground.z * pixels);
	}

	/// <summary>A finger put down at the path's first point, moved through the others and lifted.</summary>
	internal static void Drag(params Vector2[] path)
	{
		EngineHost.SetTouches(new Touch(0, path[0], Vector2.zero, TouchPhase.Began));
		EngineHost.RunFrame();
		for (int i = 1; i < path.Length; i++)
		{
			EngineHost.SetTouches(new Touch(0, path[i], path[i] - path[i - 1], TouchPhase.Moved));
			EngineHost.RunFrame();
		}
		EngineHost.SetTouches();
		EngineHost.RunFrames(2);
	}

	/// <summary>A slot of the prop or turret bar, tapped (NGUI's hovered object).</summary>
	internal static void TapSlot(Level level, string bar, int index)
	{
		UICamera.hoveredObject = GameUIAPI.GetWidget(bar, index.ToString());
		level.ViewModelEx.Context.fpsMenu.OnPropItemClick();
		EngineHost.RunFrames(2);
	}

	/// <summary>An object of the scene: its component's fields are set before it wakes.</summary>
	internal static T SceneObject<T>(string name, System.Action<T> set) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		set(c);
		go.SetActive(true);
		return c;
	}
}
