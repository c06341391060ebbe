/*
 * Runs the tutorial on top of the escort mode but replaces its outcome: EvaluateGameResult wins
 * only after Complete sets m_complete. RegisterActor keeps the last Npc and zeroes its attack
 * power. OnPreGame records a newbie statistic and plays the opening story, and the end of the
 * story pauses the level and starts the guide. AdvanceLd stores the stage reported by each Ld
 * event and sets guide flags on the FPS menu.
 */
using CALVEFEN;
using UnityEngine;

/// <summary>
/// 教学关卡：基于保护模式，教学NPC攻击力为0，完成教学流程即获胜。
/// </summary>
public class Level_Tutorial : Level_Protection
{
    /// <summary>
    /// 关卡阶段枚举
    /// </summary>
    private enum Stage
    {
        Stage_1 = 1,
        Stage_2 = 2,
        Stage_End = 3
    }

    private FpsMenuUi fpsUI;

    /// <summary>
    /// 教学Npc
    /// </summary>
    private Npc m_npc;

    private Level_Tutorial.Stage stage = Stage.Stage_1;

    private bool m_complete;

    public static Level_Tutorial Instance
    {
        get
        {
            // Returns null whenever the running level is another kind.
            if (Level.Instance is Level_Tutorial)
            {
                return Level.Instance as Level_Tutorial;
            }
            return null;
        }
    }

    /// <summary>
    /// FPS菜单界面
    /// </summary>
    public FpsMenuUi FpsUI
    {
        get
        {
            // The menu is fetched once the view model context exists and is cached afterwards;
            // before that the property returns null.
            if (fpsUI == null && Level.Instance != null && Level.Instance.ViewModelEx != null && Level.Instance.ViewModelEx.Context != null)
            {
                fpsUI = GetFpsMenu();
            }
            return fpsUI;
        }
    }

    public Npc Npc
    {
        get
        {
            return m_npc;
        }
    }

    /// <summary>
    /// 初始化时重置教学步骤提示
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();

        // Both guide step flags are cleared after the base setup runs.
        FpsUI.Step0 = false;
        FpsUI.Step1 = false;
    }

    /// <summary>
    /// 完成教学后获胜
    /// </summary>
    protected override GameResult EvaluateGameResult()
    {
        if (m_complete)
        {
            return GameResult.Win;
        }
        return GameResult.Pending;
    }

    /// <summary>
    /// 完成了触发事件之后给完成任务设置一个标记
    /// </summary>
    public void Complete()
    {
        m_complete = true;
        // The forced guide jumps on to its first step, which the server is told.
        GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.DOCK1_OUT);
    }

    /// <summary>
    /// 记录教学NPC并将其攻击力设为0
    /// </summary>
    public override void RegisterActor(Actor actor)
    {
        base.RegisterActor(actor);

        Npc recruit = actor as Npc;
        if (recruit)
        {
            // This runs after the base has scaled the NPC by the level factors, so its attack
            // power ends at 0 whatever the factor.
            m_npc = recruit;
            m_npc.m_attackPower = 0;
        }
    }

    /// <summary>
    /// 返回当前加载的场景名
    /// </summary>
    public override string GetLevelName()
    {
        if (string.IsNullOrEmpty(Application.loadedLevelName))
        {
            // An empty scene name is returned as null.
            return null;
        }

        return Application.loadedLevelName;
    }

    /// <summary>
    /// 游戏开始前统计新手事件并播放开场剧情
    /// </summary>
    public override void OnPreGame(string strLevelName)
    {
        // Neither the statistic nor the story runs without an ApertureManager, and base.OnPreGame
        // is not called.
        if (ApertureManager.Instance != null)
        {
            if (NewGuideHelper.Instance != null)
            {
                Singleton<UmengEventStatistics>.Instance.EventCountNewbie(UmengEventStatistics.EVENT_COUNT.E_NEWBIE_RECORD_1,
                    NewGuideHelper.Instance.UseTime);
            }
            // OnFinishDialogue is passed as the callback for the end of the story.
            ApertureManager.Instance.Play("FirstStory", OnFinishDialogue);
        }
    }

    /// <summary>
    /// 加载完成后隐藏道具菜单
    /// </summary>
    public override void OnFinishLoading()
    {
        base.OnFinishLoading();

        FpsUI.ShowPropsMenu(false);
    }

    /// <summary>
    /// 剧情对话结束后暂停并开始新手引导
    /// </summary>
    public override void OnFinishDialogue()
    {
        base.OnFinishDialogue();

        // 暂停流程
        Pause(true);
        if (NewGuideHelper.Instance != null)
        {
            NewGuideHelper.Instance.StartGuide();
        }

        // 非第二步时隐藏道具菜单
        if (stage != Stage.Stage_2)
        {
            // Stage starts at Stage_1, so the props menu stays hidden until an Ld event sets
            // Stage_2.
            fpsUI.ShowPropsMenu(false);
        }
    }

    /// <summary>
    /// Ld结束
    /// </summary>
    public override void OnFinishLd()
    {
        base.OnFinishLd();

        // 非第二步时隐藏道具菜单
        if (stage != Stage.Stage_2)
        {
            fpsUI.ShowPropsMenu(false);
        }
    }

    /// <summary>
    /// 记录教学阶段
    /// </summary>
    public override void AdvanceLd(Ld ld)
    {
        // 无事件时忽略
        if (ld.Event == -1)
        {
            // An Event of -1 leaves the stage unchanged.
            return;
        }

        // 记录玩家操作的流程
        stage = (Stage)ld.Event;
        // The event number is cast straight to Stage, so 1 to 3 name its members; only Stage_1
        // sets a menu flag.
        switch (stage)
        {
            case Stage.Stage_1:
                FpsUI.Step1 = true;
                break;// 玩家步骤1

            case Stage.Stage_2:
                break;

            default:
                break;
        }
    }
}
