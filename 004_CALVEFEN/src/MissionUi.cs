/*
 * Drives the in-game mission panel, which lists up to three star conditions for the current level
 * with their text, star sprite and visibility. OnShow opens the panel and fills the nine star
 * fields through UpdateStarsSubInfo. While the panel is open, Update runs each frame, called from
 * outside, and closes it on any touch that does not land on the panel background. m_bShow is the
 * state shared between OnShow and Update. The star fields are bindable EZData properties, so views
 * bound to them see each write.
 */
using System.Collections.Generic;
using UnityEngine;
using CALVEFEN;
using EZData;

public class MissionUi : Context
{
    public MissionUi()
    {
    }

    private readonly Property<string> _privateStarText1Property = new Property<string>();
    public Property<string> StarText1Property
    {
        get { return _privateStarText1Property; }
    }
    public string StarText1
    {
        set { this.StarText1Property.SetValue(value); }
        get { return this.StarText1Property.GetValue(); }
    }

    private readonly Property<string> _privateStarText2Property = new Property<string>();
    public Property<string> StarText2Property
    {
        get { return _privateStarText2Property; }
    }
    public string StarText2
    {
        set { this.StarText2Property.SetValue(value); }
        get { return this.StarText2Property.GetValue(); }
    }

    private readonly Property<string> _privateStarText3Property = new Property<string>();
    public Property<string> StarText3Property
    {
        get { return _privateStarText3Property; }
    }
    public string StarText3
    {
        set { this.StarText3Property.SetValue(value); }
        get { return this.StarText3Property.GetValue(); }
    }

    /// <summary>
    /// All three star sprites start as "StageSartBG", the same name UpdateStarsSubInfo uses for a
    /// condition not yet reached.
    /// </summary>
    private readonly Property<string> _privateStarSprite1Property = new Property<string>("StageSartBG");
    public Property<string> StarSprite1Property
    {
        get { return _privateStarSprite1Property; }
    }
    public string StarSprite1
    {
        set { this.StarSprite1Property.SetValue(value); }
        get { return this.StarSprite1Property.GetValue(); }
    }

    private readonly Property<string> _privateStarSprite2Property = new Property<string>("StageSartBG");
    public Property<string> StarSprite2Property
    {
        get { return _privateStarSprite2Property; }
    }
    public string StarSprite2
    {
        set { this.StarSprite2Property.SetValue(value); }
        get { return this.StarSprite2Property.GetValue(); }
    }

    private readonly Property<string> _privateStarSprite3Property = new Property<string>("StageSartBG");
    public Property<string> StarSprite3Property
    {
        get { return _privateStarSprite3Property; }
    }
    public string StarSprite3
    {
        set { this.StarSprite3Property.SetValue(value); }
        get { return this.StarSprite3Property.GetValue(); }
    }

    /// <summary>
    /// The StarShow flags start false, so no star row is visible until UpdateStarsSubInfo sets
    /// them.
    /// </summary>
    private readonly Property<bool> _privateStarShow1Property = new Property<bool>();
    public Property<bool> StarShow1Property
    {
        get { return _privateStarShow1Property; }
    }
    public bool StarShow1
    {
        set { this.StarShow1Property.SetValue(value); }
        get { return this.StarShow1Property.GetValue(); }
    }

    private readonly Property<bool> _privateStarShow2Property = new Property<bool>();
    public Property<bool> StarShow2Property
    {
        get { return _privateStarShow2Property; }
    }
    public bool StarShow2
    {
        set { this.StarShow2Property.SetValue(value); }
        get { return this.StarShow2Property.GetValue(); }
    }

    private readonly Property<bool> _privateStarShow3Property = new Property<bool>();
    public Property<bool> StarShow3Property
    {
        get { return _privateStarShow3Property; }
    }
    public bool StarShow3
    {
        set { this.StarShow3Property.SetValue(value); }
        get { return this.StarShow3Property.GetValue(); }
    }

    /// <summary>
    /// Set only by OnShow and read by Update; while false, Update ignores touches.
    /// </summary>
    bool m_bShow = false;
    /// <summary>
    /// Touches are ignored while Sequence is 0. Otherwise the touch point is raycast against the
    /// UI: a hit on the object named "Sprite-BG2" keeps the panel open, and a miss or any other hit
    /// calls OnShow(false).
    /// </summary>
    public void Update()
    {
        if(m_bShow)
        {
            CALVEFEN.TouchInputData input = GameApp.Instance.TouchInputData;
            if (input.Sequence == 0) return;

            RaycastHit hited;
            if (UICamera.Raycast(input.Position, out hited))
            {
                if (hited.transform.name == "Sprite-BG2")
                    return;
            }
            OnShow(false);
        }
    }

    /// <summary>
    /// Showing the panel also refills the star rows, so they reflect the level's state at the
    /// moment it opens. Hiding changes only the window and the flag.
    /// </summary>
    public void OnShow(bool bShow)
    {
        m_bShow = bShow;
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-Mission", null, false, true);
            UpdateStarsSubInfo();
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-Mission", null, false, false);
        }
    }

    /// <summary>
    /// Rebuilds the three star rows from the current level's configuration and the player's record.
    /// All StarShow flags are cleared first, so rows left unfilled stay hidden. That covers the
    /// early return when the chapter config is null and the case of fewer than three conditions.
    /// </summary>
    private void UpdateStarsSubInfo()
    {
        StarShow1 = false;
        StarShow2 = false;
        StarShow3 = false;
        // Star evaluation runs first, before the condition flag is read from Level below.
        Level.Instance.EvaluateGameStar(false, false); 
        PlayerProfile profile = GameApp.Instance.Profile;
        PlayerProfile.LevelRecord record = profile.CurrentChapter.GetRecord(profile.CurrentLevelConfig.ID);
        int flag = Level.Instance.FromStarConditionFlag();

        LevelList.Level levelConfig = GameApp.Instance.Profile.CurrentLevelConfig;
        // Each list gets one fixed leading entry: code 31 in condDescs is paired with 0 in
        // condIDs. The level's Conds and Cond_Values follow, so index k in both lists still refers
        // to the same condition. Award_Values gets no leading entry, so award 0 goes with the
        // fixed first row.
        List<int> condDescs = new List<int>();
        condDescs.Add(31);
        List<int> awardDescs = new List<int>();
        List<int> condIDs = new List<int>();
        condIDs.Add(0);
        LevelList.Chapter chapter = GameApp.Instance.Profile.CurrentChapter.Config;
        if (chapter == null) return;

        foreach (int cond in levelConfig.Conds)
            condDescs.Add((int)cond);

        foreach (int condVal in levelConfig.Cond_Values)
            condIDs.Add(condVal);

        foreach (int award in levelConfig.Award_Values)
            awardDescs.Add(award);

        // show_index and values_index always advance together. At most three rows are filled; a
        // level with two Conds gives exactly three rows (fixed entry plus two), and any further
        // Conds are never read.
        int show_index = 0;
        int values_index = 0;
        foreach (int star in condDescs)
        {
            if (show_index >= 3)
                break;

            bool reached = Level.TestConditionType(star, flag);

            string text = Level.GetFormatStarDescStr(star, condIDs[values_index], levelConfig.Mode);

            // The award is added to the text only when an award exists at this row's index, the
            // condition is reached, and the record shows this star not yet gained. With two
            // Award_Values, row 2 never shows an award.
            if (awardDescs.Count > show_index && reached && !record.IsGainStar(show_index))
            {
                text = string.Format(GameApp.Instance.LocalizationEx["Cond.Reach.Award"], text, awardDescs[show_index]);
            }

            switch (show_index)
            {
                case 0:
                    StarShow1 = true;
                    StarText1 = text;
                    // A reached condition shows "StarNew"; an unreached one keeps the default
                    // background sprite.
                    StarSprite1 = reached ? "StarNew" : "StageSartBG";
                    break;
                case 1:
                    StarShow2 = true;
                    StarText2 = text;
                    StarSprite2 = reached ? "StarNew" : "StageSartBG";
                    break;
                case 2:
                    StarShow3 = true;
                    StarText3 = text;
                    StarSprite3 = reached ? "StarNew" : "StageSartBG";
                    break;
                default:
                    break;
            }
            show_index++;
            values_index++;
        }
    }
}
