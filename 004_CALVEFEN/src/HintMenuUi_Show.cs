/*
 * Calls GameUIAPI.ShowWindow on the Panel-Hint window, with the last argument set from bShow.
 */
using EZData;
using UnityEngine;

public partial class HintMenuUi : Context
{
    public HintMenuUi()
    {
    }

    public void OnShow(bool bShow)
    {
        // The two calls differ only in their last argument.
        if (bShow)
        {
            GameUIAPI.ShowWindow("Panel-Hint", null, false, true);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-Hint", null, false, false);
        }
    }
}
