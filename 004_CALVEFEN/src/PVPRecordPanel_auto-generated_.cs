/*
 * Holds the list of record rows; it is built with PVPModeMenu.RECORD_MAX_NUM and never replaced,
 * since the field is readonly.
 */
using UnityEngine;
using EZData;

public partial class PVPRecordPanel : Context
{
    private readonly Collection<PVPRecordInfo> _privateRecordList = new Collection<PVPRecordInfo>(PVPModeMenu.RECORD_MAX_NUM, false);
    
    public Collection<PVPRecordInfo> RecordList
    {
        get { return _privateRecordList; }
    }
}
