using System.Linq;
using CALVEFEN;
using UnityEngine;
using Xunit;

/// <summary>Level 101 as the menu starts it, with what its scene holds.</summary>
internal static class LevelScene
{
	/// <summary>The menu's start button for level 101 (a defense level), then what its scene holds: a born point, the
	/// level object, a target to protect and a spawner of one zombie; the dialogue is tapped through.
	/// setUp runs once the scene is built, before the level starts.</summary>
	internal static Level_Defense PlayLevel(System.Action setUp = null)
	{
		EngineHost.Reset();
		Object.Instantiate(Resources.Load("GameApp"));
		Object.Instantiate(Resources.Load("MenuUIRoot"));
		EngineHost.RunFrames(3);
		GameApp.Instance.Profile.currentLevelId = 101;
		GameApp.Instance.GetViewModel().GetMenu<PrepareMenu>().OnBtnStart();
		EngineHost.RunFrames(1);

		Transform bornPoint = new GameObject("BornPoint").transform;
		Level_Defense level = SceneObject<Level_Defense>("Level", l => { l.m_bornPoint = bornPoint; l.m_refFinishTime = 300; });
		level.tag = "Level";
		SceneObject<Target>("Target", t => t.m_maxHp = 100);
		SceneObject<Spawner>("Spawner", s =>
		{
			s.m_propertyAdjust = new[] { new Spawner.PropertyAdjust { prefab = "Zombie" } };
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
