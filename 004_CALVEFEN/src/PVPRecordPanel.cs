/*
 * Resets every row of RecordList, which already exists when the constructor calls Reset.
 */
using UnityEngine;
using EZData;
public partial class PVPRecordPanel
{

    public PVPRecordPanel()
    {
        Reset();
    }

    public void Reset()
    {
        for (int i = 0; i < RecordList.Count; i++)
        {
            PVPRecordInfo info = RecordList.GetItem(i);
            info.Reset();
        }
    }
}
