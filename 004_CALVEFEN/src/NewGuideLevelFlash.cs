/*
 * Drives the main menu's flags for five features from the player's opened panels and the guide tip
 * state. Start turns Mall on and Mission off. Update does nothing until the static MAINMENUSHOWED
 * is true. After that, every frame pairs each panel name with a tip key: Panel-CASINO with
 * LOTTERY, Panel-Achievement with AWARD, Panel-Stages with MISSION, Panel-PVPMode with PVP and
 * Panel-WaveMode with X-MODE.
 */
using UnityEngine;
using System;
using CALVEFEN;

public class NewGuideLevelFlash : MonoBehaviour {
    public ViewModel viewModel;
    public static bool MAINMENUSHOWED = false;
	void Start () {
        viewModel.Context.mainMenu.MallVisible = true;
        // Mission starts hidden here, and Update may turn it back on when NeedTip reports nothing
        // pending for MISSION.
        viewModel.Context.mainMenu.MissionVisible = false;
	}
	
    void Update () {
        if (!MAINMENUSHOWED)
        {
            return;
        }
        // Once the player has opened an entry's panel, the entry's flag is cleared. Before that it
        // is set once NeedTip reports no tip pending for that key.
        if (GameApp.Instance.Profile.OpenPanels.Contains("Panel-CASINO"))
        {
            viewModel.Context.mainMenu.LotteryVisible = false;
        }
        else
        {
            string msg = string.Empty;
            // The message NeedTip writes through msg is discarded, and only its return value
            // matters. When it returns true the flag is left as it was, so a flag that is already
            // set stays set.
            if (CALVEFEN.NewUserGuideLevel.NeedTip(ref msg, "LOTTERY") == false)
            {
                viewModel.Context.mainMenu.LotteryVisible = true;
            }
        }
        if (GameApp.Instance.Profile.OpenPanels.Contains("Panel-Achievement"))
        {
            viewModel.Context.mainMenu.AwardVisible = false;
        }
        else
        {
            string msg = string.Empty;
            if (CALVEFEN.NewUserGuideLevel.NeedTip(ref msg, "AWARD") == false)
            {
                viewModel.Context.mainMenu.AwardVisible = true;
            }
        }
        if (GameApp.Instance.Profile.OpenPanels.Contains("Panel-Stages"))
        {
            viewModel.Context.mainMenu.MissionVisible = false;
        }
        else
        {
            string msg = string.Empty;
            if (CALVEFEN.NewUserGuideLevel.NeedTip(ref msg, "MISSION") == false)
            {
                viewModel.Context.mainMenu.MissionVisible = true;
            }
        }
        if (GameApp.Instance.Profile.OpenPanels.Contains("Panel-PVPMode"))
        {
            viewModel.Context.mainMenu.PVPVisible = false;
        }
        else
        {
            string msg = string.Empty;
            if (CALVEFEN.NewUserGuideLevel.NeedTip(ref msg, "PVP") == false)
            {
                viewModel.Context.mainMenu.PVPVisible = true;
            }
        }
        if (GameApp.Instance.Profile.OpenPanels.Contains("Panel-WaveMode"))
        {
            viewModel.Context.mainMenu.XMODEVisible = false;
        }
        else
        {
            string msg = string.Empty;
            if (CALVEFEN.NewUserGuideLevel.NeedTip(ref msg, "X-MODE") == false)
            {
                viewModel.Context.mainMenu.XMODEVisible = true;
            }
        }
    }
}
