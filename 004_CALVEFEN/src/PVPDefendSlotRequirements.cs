/*
 * Holds a fixed table of PvP defend slot requirements, one entry per slot index, each naming a
 * profile slot, a required level and a coin cost, and offers static lookups by index. Every lookup
 * checks the index range first and returns a fallback when it is out of range. IsLock also reports
 * locked when no profile exists; otherwise it passes the entry's slot and level to the profile's
 * pvp info.
 */
using UnityEngine;
using CALVEFEN;

public class PVPDefendSlotRequirements
{
    public CALVEFEN.PlayerProfile.Slot Slot;
    public int Level;
    public int Coins;

    public static bool IsLock(int slotIndex)
    {
        // Out-of-range indices count as locked, so an invalid index never reads as unlocked.
        if (slotIndex < 0 || slotIndex >= slotRequirements.Length)
            return true;

        if (GameApp.Instance.Profile == null)
            return true;

        PVPDefendSlotRequirements requirements = slotRequirements[slotIndex];
        return GameApp.Instance.Profile.pvpInfo.IsDefendLockedSlot(requirements.Slot, requirements.Level);
    }

    public static int GetUnlockCoins(int slotIndex)
    {
        if (slotIndex < 0 || slotIndex >= slotRequirements.Length)
            return int.MaxValue;

        return slotRequirements[slotIndex].Coins;
    }

    public static CALVEFEN.PlayerProfile.Slot GetSlot(int slotIndex)
    {
        if (slotIndex < 0 || slotIndex >= slotRequirements.Length)
            return PlayerProfile.Slot.Secondary;

        return slotRequirements[slotIndex].Slot;
    }

    public static int GetLevel(int slotIndex)
    {
        if (slotIndex < 0 || slotIndex >= slotRequirements.Length)
            return int.MaxValue;

        return slotRequirements[slotIndex].Level;
    }

    /// <summary>
    /// Array order defines the slot indices 0 to 3; fields left unset default to 0, so index 0
    /// needs level 0 and 12 coins, and index 2 needs level 0 and 0 coins.
    /// </summary>
    public static readonly PVPDefendSlotRequirements[] slotRequirements = new PVPDefendSlotRequirements[]{
        new PVPDefendSlotRequirements(){ Slot = CALVEFEN.PlayerProfile.Slot.Primary1, Coins = 12}, 
		new PVPDefendSlotRequirements(){ Slot = CALVEFEN.PlayerProfile.Slot.Primary2, Level = 2, Coins = 30}, 
		new PVPDefendSlotRequirements(){ Slot = CALVEFEN.PlayerProfile.Slot.Secondary}, 
		new PVPDefendSlotRequirements(){ Slot = CALVEFEN.PlayerProfile.Slot.Heavy, Level = 4, Coins = 45},
    };
}
