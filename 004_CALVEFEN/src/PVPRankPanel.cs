/*
 * Resets every RankList row and zeroes the panel's rank and score; field initializers run before
 * the constructor body, so RankList already exists when the constructor calls Reset.
 */
using UnityEngine;
using EZData;
public partial class PVPRankPanel
{
    
    public PVPRankPanel()
    {
        Reset();
    }

    public void Reset()
    {
        for (int i = 0; i < RankList.Count; i++)
        {
            PVPRankInfo info = RankList.GetItem(i);
            info.Reset();
        }
        this.Rank = 0;
        this.Score = 0;
    }
}
