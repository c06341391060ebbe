using UnityEngine;
using System.Collections;
using CALVEFEN;

/// <summary>
/// The game's application object: lives across scene loads, loads the profile and the configs once,
/// and hands them to the rest of the game through Instance.
/// </summary>
public class GameApp : MonoBehaviour
{
	public enum LastGameState
	{
		eNone,
		eRestart,
		eAbort,
	}

	/// <summary>
	/// A level loader; while none is set a level treats its loading as finished at once.
	/// </summary>
	public class LevelLoader
	{
		public bool Restart;
	}

	/// <summary>
	/// The menu scene, the PVP map's scene, the tutorial level's scene, and the prefab of its UI root (ViewModel,
	/// MenuController and the pages).
	/// </summary>
	public string m_mainMenuScene = "MainMenu";
	public string m_pvpScene = "PVP";
	public string m_tutorialScene = "Tutorial";
	public string m_menuUIRoot = "MenuUIRoot";
	/// <summary>
	/// Factor of the tactics view's pan and zoom input.
	/// </summary>
	public float m_touchScale = 0.5f;

	private static GameApp s_instance;

	public PlayerProfile Profile;
	public Localization LocalizationEx;
	public LevelList LevelList;
	public LdData LdData;
	public StoreData StoreData;
	public PVPConfig PVPConfig;
	public CondData CondData;
	public NewUserGuideLevel GuideLevel;
	/// <summary>
	/// The pages' first-open tutorials and the game modes' tips.
	/// </summary>
	public TutorialData TutorialData;
	public ModeTutorialConfig ModeTutorialConfig;
	public AchievementData AchievementData;
	public WaveLevelList WaveLevelList;
	public WaveSpawnerInfo WaveSpawnerInfo;
	public PromotionTable Promotion;
	public LuckySystem LuckySystem;
	public ItemTypeManager ItemTypeManager;
	public XML_HintLoader HintLoader;
	public TouchInputData TouchInputData = new TouchInputData();
	public TouchInputData TouchInputData_Scaled = new TouchInputData();
	public LevelLoader Loader;
	public PropItem[] UsingProps;

	public LastGameState LastState = LastGameState.eNone;
	/// <summary>
	/// The last fight, for the score page: won or not, and its stars (Level.FromStarFlag).
	/// </summary>
	public bool LastWin;
	public int LastStarFlag;
	public bool InTutorial;
	public bool AutoAim;
	public bool IsRagroll = true;
	public bool UserLogin;

	public static GameApp Instance
	{
		get { return s_instance; }
	}

	void Awake()
	{
		if (s_instance != null && s_instance != this)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);

		LocalizationEx = new Localization(LanguageSetting.Default.Id());
		LevelList = new LevelList(LoadText("LevelList"));
		LdData = new LdData(LoadText("LdData"));
		CondData = new CondData(LoadText("CondData"));
		GuideLevel = new NewUserGuideLevel(LoadText("NewUserGuideLevel"));
		TutorialData = new TutorialData(LoadText("TutorialData"));
		ModeTutorialConfig = new ModeTutorialConfig(LoadText("ModeTutorialConfig"));
		AchievementData = new AchievementData(LoadText("AchievementData"));
		PVPConfig = new PVPConfig(LoadText("PVPConfig"));
		WaveLevelList = new WaveLevelList(LoadText("WaveLevelList"));
		WaveSpawnerInfo = new WaveSpawnerInfo(LoadText("WaveSpawnerInfo"));
		Promotion = new PromotionTable(LoadText("PromotionTable"));
		ItemTypeManager = new ItemTypeManager(LoadText("ItemTypes"), Promotion);
		StoreData = new StoreData(LoadText("StoreData"), ItemTypeManager);
		LuckySystem = new LuckySystem(LoadText("LuckySystem"));
		HintLoader = new XML_HintLoader(LoadText("HintData"), LocalizationEx);
		Profile = new PlayerProfile(LevelList, AchievementData, WaveLevelList);
		InitAchievement();
	}

	void Start()
	{
		// Guest sign-in; the network manager of the first scene then connects to the server.
		SDKManager.Instance.GuestLogin = true;
		if (DataNetworkManager.Instance != null)
		{
			DataNetworkManager.Instance.StartConnect();
		}
		// The first scene opens on the main menu page.
		ViewModel viewModel = GetViewModel();
		if (viewModel != null)
		{
			viewModel.GetMenu<MainMenu>().Show(null);
			viewModel.InitUI();
		}
	}

	void Update()
	{
		TouchInputData.Update(1f);
		TouchInputData_Scaled.Update(m_touchScale);
	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	private static string LoadText(string path)
	{
		return ((TextAsset)Resources.Load(path, typeof(TextAsset))).text;
	}

	/// <summary>
	/// One achievement record per group the config holds; the groups already in the profile keep
	/// their progress.
	/// </summary>
	public void InitAchievement()
	{
		for (int i = 0; i < AchievementData.ListGroup.Count; i++)
		{
			if (Profile.GetAchievementInfoByGourpIndex(i) == null)
			{
				Profile.Achievement.Add(new PlayerProfile.AchievementInfo() { GroupIndex = i });
			}
		}
	}

	public ViewModel GetViewModel()
	{
		return ViewModel.Instance;
	}

	public string GetItemImageByName(string name)
	{
		ItemType type = ItemTypeManager.FindByName(name);
		return type != null ? type.Image : null;
	}

	/// <summary>
	/// Leaves the menu for the scene of the level the profile has chosen, for the PVP map in PVP mode, or for the
	/// tutorial level while the player has not played it.
	/// </summary>
	public void LoadLevel()
	{
		Application.LoadLevel(Profile.NewGuide ? m_tutorialScene : Profile.gameMode == PlayerProfile.GameMode.PVPMode ? m_pvpScene : Profile.CurrentLevelConfig.Name);
	}

	/// <summary>
	/// Leaves the level for the menu scene. Once the level's objects are gone, the menu's UI root comes
	/// up with page T shown, and InitUI then shows the panels that LastState asks for.
	/// </summary>
	public void LoadMainMenu<T>() where T : MenuPage
	{
		Application.LoadLevel(m_mainMenuScene);
		StartCoroutine(ShowMainMenu<T>());
	}

	private IEnumerator ShowMainMenu<T>() where T : MenuPage
	{
		yield return null;
		Instantiate(Resources.Load(m_menuUIRoot));
		ViewModel viewModel = GetViewModel();
		T page = viewModel.GetMenu<T>();
		if (page != null)
		{
			page.Show(null);
		}
		viewModel.InitUI();
	}
}
