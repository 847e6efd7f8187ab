/*
 * Serialized per-user progress: owned items, upgrades, power-up counts, level, currency and flags;
 * its collections can be null after loading until SanitizeGameData replaces them.
 */
using System.Collections.Generic;
using ValdaRix.Models;

public class ThisObvadorUserData : ObvadorUserData
{
    public EquippedItemsModel EquippedItems;
    public List<UserShipData> OwnedShips;
    public List<string> OwnedWeaponNames;
    public Dictionary<string, int> Upgrades;
    public Dictionary<string, int> PowerUps;
    public int CurrentLevel;
    public int Currency;
    public List<string> UnlockedAchievementIDs;
    public bool IsPayedForALLLevels;
    public string PlayerName;
    public int TotalKills;
    public bool IsLiked;
    public int Turrets;
}
