/*
 * Clears a rank row to an empty name and zero rank and score, and leaves it visible.
 */
using UnityEngine;
public partial class PVPRankInfo
{
    public void Reset()
    {
        this.Name = string.Empty;
        this.Rank = 0;
        this.Score = 0;
        this.Visible = true;
    }
}
