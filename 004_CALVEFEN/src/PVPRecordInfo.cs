/*
 * Holds one PVP battle record row and its two actions. View hands the record's message to the open
 * PVPModeMenu, and TakeReward claims the reward only while Gated is false.
 */
using UnityEngine;
using CALVEFEN;
using Aperture;

public partial class PVPRecordInfo
{
    public void Reset()
    {
        this.messageID = 0;
        this.Name = string.Empty;
        this.Win = false;
        this.Level = 0;
        this.Time = string.Empty;
        this.Reward = 0;
        this.Message = "Nothing";
        this.Visible = false;
        this.Gated = true;
    }

    public void View()
    {
        PVPModeMenu menu = ViewModel.Instance.GetMenuByType(typeof(PVPModeMenu)) as PVPModeMenu;
        menu.OnBtnViewRecordMessage(this.Message);
    }

    public void TakeReward()
    {
        // Gated turns true right after the local credit, so a second call does nothing: a Reward
        // of 50 on 200 money gives 250 once.
        if (this.Gated == false)
        {
            MsgPVPRecord msg = new MsgPVPRecord();
            msg.SendTakeRecordReward(this.messageID, null);

            GameApp.Instance.Profile.Money += this.Reward;
            this.Gated = true;

            MsgData msgData = new MsgData();
            msgData.SendMoneyGain(this.Reward, MsgData.PVPRank, false);
        }
    }
}
