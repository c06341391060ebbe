/*
 * Holds data for a PVP weapon view: a slot collection created with PVPModeMenu.WEAPON_SLOT_NUM, an
 * inventory collection and a confirmation text.
 */
using UnityEngine;
using EZData;

public class PVPWeaponPanel : Context
{
    //UI properties:
    public string ConfirmContent { get { return ConfirmContentProperty.GetValue(); } set { ConfirmContentProperty.SetValue(value); } }

    private readonly Collection<ItemInfo> _privateWeaponList = new Collection<ItemInfo>(PVPModeMenu.WEAPON_SLOT_NUM, false); //武器欄位
    public Collection<ItemInfo> WeaponList
    {
        get { return _privateWeaponList; }
    }
    private readonly Collection<ItemInfo> _privateInventory = new Collection<ItemInfo>(false); //玩家背包
    public Collection<ItemInfo> Inventory
    {
        get { return _privateInventory; }
    }

    private readonly Property<string> _privateConfirmContentProperty = new Property<string>();
    public Property<string> ConfirmContentProperty
    {
        get { return _privateConfirmContentProperty; }
    }

    public PVPWeaponPanel()
    {
        Reset();
    }

    /// <summary>
    /// Called by the constructor but does nothing, so both collections and ConfirmContent keep the
    /// state their initializers give them.
    /// </summary>
    public void Reset()
    {
    }
}
