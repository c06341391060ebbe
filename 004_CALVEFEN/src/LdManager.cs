/*
 * Shows level prompts, each a picture or a dialogue, from configured entries. Initialize loads the
 * entries for a level name plus the shared All group. Ananlysis files them by trigger: elapsed
 * time, enemy destroy or enemy spawn. The OnActorSpawn, OnActorDestroy and OnElapseTime hooks look
 * entries up and use Exists so each shows once per profile record. For dialogues, they pause the
 * level and create the Dialogue prefab. Starting a dialogue re-initializes the manager under the
 * talk's name, replacing the filed entries.
 */
using UnityEngine;
using System.Collections.Generic;




public class LdManager
{

    public static bool bLayerActive = false;
    CALVEFEN.LevelLds m_llds;
    CALVEFEN.LevelLds m_lldsOther;
    List<CALVEFEN.Ld> m_lldForActorSpawn = new List<CALVEFEN.Ld>();
    List<CALVEFEN.Ld> m_lldForActorDestory = new List<CALVEFEN.Ld>();
    List<CALVEFEN.Ld> m_lldForTime = new List<CALVEFEN.Ld>();
    Dialogue m_dialogue;

    #region Interface

    public Dialogue Dialogue
    {
        set { m_dialogue = value; }
        get { return m_dialogue; }
    }

    private static LdManager mInstance = null;

    public static LdManager Instance
    {
        get
        {
            // The instance is created on first access.
            if (mInstance == null)
                mInstance = new LdManager();
            return mInstance;
        }
    }

    public void Initialize(string levelName)
    {
        int LLdsIndex = GameApp.Instance.LdData.FindLLdsIndexByLevel( levelName ) ;
        if( LLdsIndex != -1 )
        {
            m_llds = GameApp.Instance.LdData.LevelLds[ LLdsIndex ] ;
        }
        else
        {
            m_llds = null ;
        }
        
        // The All group is optional and, unlike m_llds, keeps its previous value when no entry is
        // found. Only FindInListEname reads it.
        int LLdsIndexOther = GameApp.Instance.LdData.FindLLdsIndexByLevel("All");
        if (LLdsIndexOther != -1)
        {
            m_lldsOther = GameApp.Instance.LdData.LevelLds[LLdsIndexOther];
        }

        Ananlysis();
    }

    #endregion

    // XML 文件中每一个标签在逻辑上执行一次后面的步骤
    // 保存易于查询
    public void Ananlysis()
    {
        m_lldForActorSpawn.Clear();
        m_lldForActorDestory.Clear();
        m_lldForTime.Clear();

        // The lists are cleared before the null check, so a level without entries leaves all three
        // empty.
        if (m_llds == null)
        {
            return;
        }

        foreach (CALVEFEN.Ld ld in m_llds.Lds)
        {
            LdType type = (LdType)ld.Type;

			switch (type) 
			{
			case LdType.LdPic:
			case LdType.LdTalk:
				// Time takes precedence over Kill: an entry with a nonzero Time goes only to the
				// time list, whatever Kill says.
				if( ld.Time != 0 )
				{
					m_lldForTime.Add( ld );
					break;
				}
				if(ld.Kill)
				{
					m_lldForActorDestory.Add( ld );
					break;
				}
				m_lldForActorSpawn.Add( ld );
				break;
			// Entries of any other type are logged and not filed.
			default:
				Debuger.Log("Un-knowd Type!");
				break;
			}////end switch
        }
    }

    public CALVEFEN.Ld FindInList(ref List<CALVEFEN.Ld> list, string name)
    {
        // The first entry whose Name matches wins; later duplicates are never found.
        int index = list.FindIndex((_ld) =>
                                   {
                                       return _ld.Name == name;
                                   });
        if (index == -1)
        {
            return null;
        }
        else
        {
            return list[index];
        }
    }

    public CALVEFEN.Ld FindInListEname(string name)
    {
        int index = m_lldsOther.Lds.FindIndex((_ld) =>
                                                  {
                                                      return _ld.EName == name;
                                                  });
        if (index == -1)
            return null;
        return m_lldsOther.Lds[index];
    }

    public bool Exists(string name, LdType type)
    {
        CALVEFEN.PlayerProfile profile = GameApp.Instance.Profile;
        string SectionName = string.Empty;
        // During the guide or in non-normal game modes, the loaded scene name keys the record;
        // otherwise the configured level name does.
        if (profile.NewGuide || profile.gameMode != CALVEFEN.PlayerProfile.GameMode.Normal)
        {
            SectionName = Application.loadedLevelName;
        }
        else
        {
            SectionName = profile.CurrentLevelConfig.Name;
        }
        // This checks and marks in one call. The first call for a key records it and returns
        // false, and later calls return true. Example: section Lv1, name GruntFalse and type LdPic
        // give the key Lv1GruntFalseLdPic.
        if (profile.HasMonsterLd(SectionName + name + type))
        {
            return true;
        }
        profile.AddMonsterLd(SectionName + name + type);
        return false;
    }

    public void OnActorSpawn(Actor actor)
    {
        Enemy enemy = actor as Enemy;
        if (enemy == null)
        {
            return;
        }
        string ID = enemy.PrefabName;
		
		CALVEFEN.Ld ld = FindInList(ref m_lldForActorSpawn, ID);
        if (ld != null)
        {
            LdType type = (LdType)ld.Type;
			// ld.Kill is appended as True or False, so the spawn and destroy entries for one
			// prefab keep separate records.
			if(Exists(ID + ld.Kill, type ))
			{
				return;
			}

            Level.Instance.AdvanceLd(ld);
			switch (type) 
			{
			case LdType.LdPic:
				PlayerController controller = Level.Instance.Player;
				PlayerController.LdLayer layer = controller.Layer;
				layer.Ld = ld;
				layer.Start();
				break;
			case LdType.LdTalk:
				CALVEFEN.DialogueData data = new CALVEFEN.DialogueData(ld.Talk, GameApp.Instance.LocalizationEx);
				// This rebuilds the three lists from the entries filed under the talk name, or
				// empties them if there are none. The DialogueData was built first from the same
				// name.
				LdManager.Instance.Initialize( ld.Talk);
				if (data.Content != null)
				{
					// The level is paused only when the dialogue has content. The prefab is loaded
					// from Resources under the name Dialogue.
					Level.Instance.Pause(true);
					Object obj = Object.Instantiate(Resources.Load("Dialogue"));
					GameObject dialogue = (GameObject)obj;
					LdManager.Instance.Dialogue = dialogue.GetComponent<Dialogue>();
					LdManager.Instance.Dialogue.Initialize(data);
				}
				break;
			}
        }
    }

    public void OnActorDestroy(Actor actor)
    {
        Enemy enemy = actor as Enemy;
        if (enemy == null)
        {
            return;
        }
        string ID = enemy.PrefabName;
		
		// Only entries filed with Kill set and no Time are looked up here.
		CALVEFEN.Ld ld = FindInList(ref m_lldForActorDestory, ID);
        if (ld != null)
        {
            LdType type = (LdType)ld.Type;
			if(Exists(ID + ld.Kill, type ))
			{
				return;
			}

            Level.Instance.AdvanceLd(ld);
			switch (type) 
			{
			case LdType.LdPic:
				PlayerController controller = Level.Instance.Player;
				PlayerController.LdLayer layer = controller.Layer;
				layer.Ld = ld;
				layer.Start();
				break;
			case LdType.LdTalk:
				CALVEFEN.DialogueData data = new CALVEFEN.DialogueData(ld.Talk, GameApp.Instance.LocalizationEx);
				LdManager.Instance.Initialize( ld.Talk);
				if (data.Content != null)
				{
					Level.Instance.Pause(true);
					Object obj = Object.Instantiate(Resources.Load("Dialogue"));
					GameObject dialogue = (GameObject)obj;
					LdManager.Instance.Dialogue = dialogue.GetComponent<Dialogue>();
					LdManager.Instance.Dialogue.Initialize(data);
				}
				break;
			}///en switch
        }
    }
    
    // Update() 调用
    public void OnElapseTime(float time)
    {
        // Can fire every entry whose time has passed, but the profile record stops each one from
        // firing twice. A talk re-initializes the lists, so a copy is walked.
        foreach (CALVEFEN.Ld ld in m_lldForTime.ToArray())
        {
			// The test is strictly greater, so an entry with Time 5 fires on the first call with a
			// time above 5.
			if(ld.Time < time)
			{
				LdType type = (LdType)ld.Type;
				// The key is only the Time text plus the type, so entries sharing both share one
				// record and only the first is shown.
				if(Exists(ld.Time.ToString(), type ))
				{
					continue;
				}
				
				Level.Instance.AdvanceLd(ld);
				switch (type)
				{
				case LdType.LdPic:
					PlayerController controller = Level.Instance.Player;
					PlayerController.LdLayer layer = controller.Layer;
					layer.Ld = ld;
					layer.Start();
					break;
				case LdType.LdTalk:
					CALVEFEN.DialogueData data = new CALVEFEN.DialogueData(ld.Talk, GameApp.Instance.LocalizationEx);
					LdManager.Instance.Initialize( ld.Talk);
					if (data.Content != null)
					{
						// 游戏暂停
						Level.Instance.Pause(true);
						Object obj = Object.Instantiate(Resources.Load("Dialogue"));
						GameObject dialogue = (GameObject)obj;
						LdManager.Instance.Dialogue = dialogue.GetComponent<Dialogue>();
						LdManager.Instance.Dialogue.Initialize(data);
					}
					// Returning after a dialogue means at most one dialogue starts per call, and
					// later entries wait for the next call. Picture entries let the walk continue.
					return;
				}
			}
        }
    }
}
