/*
 * Holds the game's client-side logic on top of the generic Obvador base: it repairs and seeds the
 * logged-in user's loaded data, picks the server base URL, and turns purchases, upgrades and
 * invite rewards into changes to the user's data. Currency changes go through the CurrencyBalance
 * setter, which notifies the subscribers registered with SubscribeToCurrencyChange. Events go to
 * the base reporter and, where GetEventId maps them, to Google Play Games as well. Level access
 * depends on joystick configuration, a freemium trial threshold and a store balance read through
 * Soomla. Ship maximum stats are cached and recomputed only when a cache is non-positive or
 * CalculateShipMaxValues is called.
 */
using ValdaRix;
using ValdaRix.Singletons;
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

public class ThisObvador : Obvador<ThisObvadorUser, ThisGameDataModel, ThisObvadorUserData>
{
    /// <summary>
    /// Host choices for the Popup attributes below; the chosen value becomes the host part of
    /// BaseUrl unless an override field is set.
    /// </summary>
    protected const string TARGET_URL_DEV = "localhost:3007";
    protected const string TARGET_URL_TEST = "game-test.example";
    protected const string TARGET_URL_PROD = "game.example";
    protected const string TARGET_URL_PROD_NEW = "game7.example";
    [Popup("http", "https"), Header("Editor")]
    public string EditorProtocol = "http";
    [Popup(TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD, TARGET_URL_PROD_NEW)]
    public string EditorUrl = TARGET_URL_DEV;
    [Header("Mobile")]
    [Popup("http", "https")]
    public string MobileProtocol = "https";
    [Popup(TARGET_URL_DEV, TARGET_URL_TEST, TARGET_URL_PROD, TARGET_URL_PROD_NEW)]
    public string MobileUrl = TARGET_URL_TEST;

    protected override ThisGameDataModel SanitizeGameData(ThisGameDataModel gameData)
    {
        // After base sanitizing, null collections are replaced with empty ones, because
        // SetDefaults calls Count, Clear and ToDictionary on them without null checks.
        gameData = base.SanitizeGameData(gameData);

        gameData.LoggedInUser.UserData.OwnedShips = gameData.LoggedInUser.UserData.OwnedShips ?? new List<UserShipData>();
        gameData.LoggedInUser.UserData.OwnedWeaponNames = gameData.LoggedInUser.UserData.OwnedWeaponNames ?? new List<string>();
        gameData.LoggedInUser.UserData.Upgrades = gameData.LoggedInUser.UserData.Upgrades ?? new Dictionary<string, int>();
        gameData.LoggedInUser.UserData.PowerUps = gameData.LoggedInUser.UserData.PowerUps ?? new Dictionary<string, int>();
        gameData.LoggedInUser.UserData.EquippedItems = gameData.LoggedInUser.UserData.EquippedItems ?? new EquippedItemsModel();
        gameData.LoggedInUser.UserData.EquippedItems.ConsumableNames = gameData.LoggedInUser.UserData.EquippedItems.ConsumableNames ?? new Dictionary<int, string>();
        gameData.LoggedInUser.UserData.UnlockedAchievementIDs = gameData.LoggedInUser.UserData.UnlockedAchievementIDs ?? new List<string>();
        // Levels of zero or below become 1 before the rounding below, so the rounding starts from
        // a positive level.
        gameData.LoggedInUser.UserData.CurrentLevel = gameData.LoggedInUser.UserData.CurrentLevel <= 0 ? 1 : gameData.LoggedInUser.UserData.CurrentLevel;
        //temporarily rounding currentLevel to avoid old users who reached between regular levels
        gameData.LoggedInUser.UserData.CurrentLevel = ((gameData.LoggedInUser.UserData.CurrentLevel - 1) / LevelController.LEVEL_TIERS) * LevelController.LEVEL_TIERS + 1;

        return gameData;
    }

    protected override void SetDefaults(ThisGameDataModel gameData)
    {
        base.SetDefaults(gameData);

        if (gameData.LoggedInUser.UserData.CurrentLevel == 0)
        {
            gameData.LoggedInUser.UserData.CurrentLevel = 1;
        }
        // If either list is empty, both lists are reset, and currency, turrets and power-ups are
        // overwritten, so such an account gets the complete starter set.
        if ((gameData.LoggedInUser.UserData.OwnedWeaponNames.Count == 0) || (gameData.LoggedInUser.UserData.OwnedShips.Count == 0))
        {
            gameData.LoggedInUser.UserData.OwnedWeaponNames.Clear();
            gameData.LoggedInUser.UserData.OwnedWeaponNames.Add(gameData.Weapons.GetDefaultWeapon().WeaponName);

            string defaultShipName = gameData.Ships.GetDefaultShip().ShipName;
            gameData.LoggedInUser.UserData.OwnedShips.Clear();
            // The default ship gets the Right slot and is equipped, and that slot's consumable is
            // set to SpeedUp.
            gameData.LoggedInUser.SetShipAsOwned(defaultShipName);
            gameData.LoggedInUser.GetOwnedShipByName(defaultShipName).AddWeaponSlot(JoystickButton.Right);
            gameData.LoggedInUser.EquipShip(defaultShipName, false);
            gameData.LoggedInUser.UserData.EquippedItems.SetConsumable(JoystickButton.Right, PowerUpTypes.SpeedUp.ToString());
            gameData.LoggedInUser.UserData.Currency = gameData.StartingCurrency;
            gameData.LoggedInUser.UserData.Turrets = 1;

            // Grants one of each power-up type whose generated power-up has a positive price;
            // types priced at zero or below are skipped.
            foreach (var powerUpTypeName in GameRootController.PowerUpTypeCollection
                    .Select(powerUpType => new { powerUpType, powerUp = GameRootController.GeneratePowerUpByTypeOrRandom(powerUpType) })
                    //we have set price<=0 for unavailable power ups
                    .Where(a => a.powerUp.Price > 0)
                    .Select(a => a.powerUpType.ToString()))
            {
                gameData.LoggedInUser.AddPowerUp(powerUpTypeName);
            }
        }

        // If either equipped name is missing, the first owned ship is equipped; First() throws if
        // OwnedShips is empty.
        if (string.IsNullOrEmpty(gameData.LoggedInUser.UserData.EquippedItems.ShipName) || string.IsNullOrEmpty(gameData.LoggedInUser.UserData.EquippedItems.WeaponName))
        {
            gameData.LoggedInUser.EquipShip(gameData.LoggedInUser.UserData.OwnedShips.First().ShipName, false);
        }

        // Builds a new dictionary with each upgrade level clamped into 1..UpgradeCount; with
        // UpgradeCount 10, a stored 0 becomes 1 and 14 becomes 10.
        gameData.LoggedInUser.UserData.Upgrades = gameData.LoggedInUser.UserData.Upgrades.ToDictionary(upgrade => upgrade.Key,
            upgrade => Mathf.Clamp(upgrade.Value, 1, gameData.UpgradeCount));

        //in the past we had issues with owned/equipped difference
        if (gameData.LoggedInUser.UserData.OwnedShips.All(o => o.ShipName != gameData.LoggedInUser.UserData.EquippedItems.ShipName))
        {
            // Adds the equipped ship to the owned list so that ownership and equipment agree.
            gameData.LoggedInUser.SetShipAsOwned(gameData.LoggedInUser.UserData.EquippedItems.ShipName);
        }
    }

    protected override void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        Log("HandleNotification: " + JsonConvert.SerializeObject(additionalData), false);

        if (additionalData != null && additionalData.ContainsKey("title"))
        {
            // A direct cast, so a title value that is not a string throws InvalidCastException.
            var title = (string)additionalData["title"];
            // Only titles containing "invitation" (case-sensitive) lead here: RewardInvites is
            // registered as a sync listener with the title and message joined as popup text, and
            // then a sync is started.
            if (string.IsNullOrEmpty(title) == false && title.Contains("invitation"))
            {
                RegisterAsSyncListener(this, _ => RewardInvites(title + " " + message), true);
                SyncData(true);
            }
        }
    }

    protected override void RewardFacebookLogin(string inviterName)
    {
        // Grants one FacebookInviteBonus; {1:N0} prints it with the current culture's group
        // separators, for example 1500 as 1,500.
        var reward = GameData.FacebookInviteBonus;
        AddCurrency(reward);

        FireLinerPopUp.ShowSimplePopUp("Invite Reward!", string.Format("Thank you for accepting {0}'s invitation! Your reward is {1:N0} crystals.", inviterName, reward));
    }

    public override void ReportEvent(string eventName, object value = null)
    {
        base.ReportEvent(eventName, value);

        this.ReportEventToGamesPlatform(eventName, value);

        // A CrossEventCount of -1 turns the countdown off, and the > 0 check keeps the stored
        // count from going below zero.
        if (eventName == GameData.CrossEvent && GameData.CrossEventCount != -1 && CurrentCrossEventCount > 0)
            CurrentCrossEventCount --;
    }

    public override void ReportEvents(Dictionary<string, object> events)
    {
        base.ReportEvents(events);
        foreach (var ev in events)
        {
            this.ReportEventToGamesPlatform(ev.Key, ev.Value);
        }
    }

    /// <summary>
    /// Only "Kill" has an ID; every other name returns null, so ReportEventToGamesPlatform skips
    /// it.
    /// </summary>
    private string GetEventId(string eventName)
    {
        switch (eventName)
        {
            case "Kill": return "YOUR_PLAY_GAMES_KILL_EVENT_ID";
            default: return null;
        }
    }

    public override string BaseUrl
    {
        get
        {
            return Application.isEditor
                ? string.Format("{0}://{1}/", EditorProtocol, !string.IsNullOrEmpty(EditorUrlOverride) ? EditorUrlOverride : EditorUrl)
                : string.Format("{0}://{1}/", MobileProtocol, !string.IsNullOrEmpty(MobileUrlOverride) ? MobileUrlOverride : MobileUrl);
        }
    }
    public override string GameName { get { return "tankim"; } }
    protected override string PackageName { get { return "com.prirovel.fireliner"; } }
    protected override string AppGcmSenderId { get { return "YOUR_GCM_SENDER_ID"; } }
    protected override string OneSignalGameId { get { return "YOUR_ONESIGNAL_APP_ID"; } }
    protected override bool AutoGetGameDataIfLoggedIn { get { return false; } }
    protected override float ParseObvadorInterval { get { return 7; } }
    protected override string AppManApiKey { get { return "YOUR_APPMAN_API_KEY"; } }
    protected override string AppsFlyerDevKey { get { return "YOUR_APPSFLYER_DEV_KEY"; } }

    /// <summary>
    /// Hides the base Instance with one typed as ThisObvador, fetched from UnitySingleton.
    /// </summary>
    new public static ThisObvador Instance { get { return UnitySingleton.GetSynchronousCodeGeneratedInstance<ThisObvador>(); } }

    public ShipModel[] Ships { get { return GameData.Ships; } }
    public WeaponModel[] Weapons { get { return GameData.Weapons; } }

    public float HighestShipAcceleration
    {
        get
        {
            // A cache of zero or below counts as not computed, so the first read fills it;
            // upgrades bought later are not reflected until CalculateShipMaxValues runs again.
            if (_highestShipAcceleration <= 0) CalculateShipMaxValues();
            return _highestShipAcceleration;
        }
    }

    public float HighestShipTopSpeed
    {
        get
        {
            if (_highestShipTopSpeed <= 0) CalculateShipMaxValues();
            return _highestShipTopSpeed;
        }
    }

    public float HighestShipHealth
    {
        get
        {
            if (_highestShipHealth <= 0) CalculateShipMaxValues();
            return _highestShipHealth;
        }
    }

    float _highestShipAcceleration;
    float _highestShipTopSpeed;
    float _highestShipHealth;

    /// <summary>
    /// Grows linearly with level: level 6 with a VideoMultiplier of 10 gives 100 + 60 = 160.
    /// </summary>
    public int UserCalculatedVideoBonus { get { return 100 + (LoggedInUser.UserData.CurrentLevel * GameData.VideoMultiplier); } }

    public int CalculatedConsumablePrice(int basePrice)
    {
        // Level 1 pays only basePrice, and each later level adds TurretPriceFactor, so base 100,
        // factor 20 and level 6 give 100 + 20 * 5 = 200.
        return basePrice + (GameData.TurretPriceFactor * Mathf.Max(LoggedInUser.UserData.CurrentLevel - 1, 0));
    }

    #region Other Users

    Dictionary<int, ThisObvadorUser> _otherUsers;

    public Dictionary<int, ThisObvadorUser> OtherUsers
    {
        get { return _otherUsers ?? (_otherUsers = new Dictionary<int, ThisObvadorUser>()); }
    }

    #endregion

    public string EditorUrlOverride;
    public string MobileUrlOverride;
    public bool Is3D;

    public int CurrentCrossEventCount
    {
        // Stored in PlayerPrefs under the CrossEvent name; until a value is written, reads return
        // GameData.CrossEventCount.
        get { return PlayerPrefs.GetInt(GameData.CrossEvent, GameData.CrossEventCount); }
        set { PlayerPrefs.SetInt(GameData.CrossEvent, value); }
    }

    #region Ships

    public ShipModel GetShipByName(string shipName, bool logError = true)
    {
        // SingleOrDefault throws if two ships share a name. A missing ship returns null and is
        // logged only when logError is set.
        var ship = Ships.SingleOrDefault(s => s.ShipName == shipName);
        if (ship == null)
        {
            if (logError) Debug.LogError("Can't find ship: " + shipName);
        }
        return ship;
    }

    #endregion

    #region Weapons

    public WeaponModel GetWeaponByName(string weaponName, bool logError = true)
    {
        // Same lookup rules as GetShipByName: duplicate names throw and a missing name returns
        // null.
        var weapon = Weapons.SingleOrDefault(w => w.WeaponName == weaponName);
        if (weapon == null)
        {
            if (logError) Debug.LogError("Can't find weapon: " + weaponName);
        }
        return weapon;
    }

    public void PurchaseWeapon(string weaponName)
    {
        // Records ownership and reports the event but leaves currency unchanged; a weapon that is
        // already owned is not added twice.
        ReportEvent("BuyWeapon", weaponName);

        if (LoggedInUser.UserData.OwnedWeaponNames.Contains(weaponName) == false)
            LoggedInUser.UserData.OwnedWeaponNames.Add(weaponName);
    }

    #endregion

    #region Currency

    [SuppressMessage("ReSharper", "InconsistentNaming")]
    EventListenersWithSenders onCurrencyChanged;

    public int CurrencyBalance
    {
        get { return LoggedInUser.UserData.Currency; }
        private set
        {
            // Each balance change, including one from AddCurrency, notifies listeners after the
            // stored value is updated.
            LoggedInUser.UserData.Currency = value;
            if (onCurrencyChanged != null)
                onCurrencyChanged.NotifyListeners();
        }
    }

    public void SubscribeToCurrencyChange(object sender, Action action)
    {
        if (onCurrencyChanged == null) onCurrencyChanged = new EventListenersWithSenders();
        onCurrencyChanged.AddListenerWithSender(sender, action, false);
    }

    public void AddCurrency(int add)
    {
        // Negative amounts spend; nothing here keeps the balance at or above zero.
        CurrencyBalance += add;
    }

    #endregion

    #region Weapon Slots

    public void BuyWeaponSlot(string shipName, SlotViewModel slot)
    {
        ReportEvent("BuyWeaponSlot", slot.Button.ToString());
        // The price is deducted before the slot is added; the ship must be owned, because
        // GetOwnedShipByName returns null otherwise.
        AddCurrency(-slot.Price);
        LoggedInUser.GetOwnedShipByName(shipName).AddWeaponSlot(slot.Button);
    }

    #endregion

    public bool CanStartLevel(int levelNumber)
    {
        // Access is open when no joystick is configured or the trial is disabled
        // (FreemiumTrialLevel of zero or less).
        var ok = JoystickManager.AreJoysticksExistAndConfigured == false || GameData.FreemiumTrialLevel <= 0;
        if (ok == false)
        {
            // Otherwise, levels below the trial level are free: with FreemiumTrialLevel 5, level 4
            // passes and level 5 needs payment.
            ok = levelNumber < GameData.FreemiumTrialLevel || LoggedInUser.UserData.IsPayedForALLLevels;
            if (ok == false)
            {
                // Falls back to the store balance of the unlock item and saves the result in
                // IsPayedForALLLevels, so later calls with the flag set skip the store check.
                LoggedInUser.UserData.IsPayedForALLLevels = ok = ((VirtualGood)FireLinerStoreAssets.FreemiumTrialUnlock).GetBalance() > 0;
            }
        }
        return ok;
    }

    public bool IsFreemiumPurchaseNeeded(int levelNumber)
    {
        // True whenever joysticks are configured and the level is at or past the trial threshold,
        // regardless of IsPayedForALLLevels.
        return JoystickManager.AreJoysticksExistAndConfigured && levelNumber >= GameData.FreemiumTrialLevel;
    }

    [SuppressMessage("ReSharper", "PossibleLossOfFraction")]
    public Color GetPlayerColor(int playerNumber)
    {
        // Integer divisions truncate before the float math: player 1 gives (1, 0, 0) and player 2
        // gives (2, 1, 0), so components can exceed 1; alpha is fixed at 0.75.
        var first = playerNumber / 1 - (playerNumber / 3) * 0.5f;
        var second = playerNumber / 2 - (playerNumber / 4) * 0.5f;
        var third = playerNumber / 3 - (playerNumber / 5) * 0.5f;
        return new Color(first, second, third, 0.75f);
    }

    public void ReportEventToGamesPlatform(string eventName, object value)
    {
        var id = GetEventId(eventName);
        if (!string.IsNullOrEmpty(id))
        {
            uint numValue;
            // A null or non-numeric value, including a negative one, counts as 1: "5" increments
            // by 5, while "abc" or "-3" increments by 1.
            if ((value == null) || (!uint.TryParse(value.ToString(), out numValue)))
            {
                numValue = 1;
            }

            var google = Social.Active as GooglePlayGames.PlayGamesPlatform;
            // Increments only when the active social platform is PlayGamesPlatform and the code
            // runs outside the editor.
            if (google != null && !Application.isEditor)
            {
                google.Events.IncrementEvent(id, numValue);
            }
        }
    }

    #region Facebook Invites

    public void RewardInvites(string message = null)
    {
        // Rewards only accepted invites that have not yet been paid: 5 accepted, 3 rewarded and a
        // bonus of 200 grant 2 * 200 = 400.
        var notRewarded = LoggedInUser.facebookInvitesAccepted - LoggedInUser.UserData.RewardedFacebookInvites;
        if (notRewarded > 0)
        {
            var reward = GameData.FacebookInviteBonus * notRewarded;
            AddCurrency(reward);
            // Marking all accepted invites as rewarded means a repeat call grants nothing; a
            // message passed in replaces the default popup text.
            LoggedInUser.UserData.RewardedFacebookInvites = LoggedInUser.facebookInvitesAccepted;
            SyncData(true);
            FireLinerPopUp.ShowSimplePopUp("Invite Reward!", message ?? string.Format("{0} friend(s) accepted your invitation! Your reward is {1:N0} crystals.", notRewarded, reward));
        }
    }

    #endregion

    public int GetUpgradeLevel(string itemId, ThisObvadorUser user = null)
    {
        user = user ?? LoggedInUser;
        // Items without a stored upgrade count as level 1, and user defaults to the logged-in
        // user.
        return user.UserData.Upgrades.ContainsKey(itemId) ? user.UserData.Upgrades[itemId] : 1;
    }

    public void CalculateShipMaxValues()
    {
        // Each ship's stats use the logged-in user's upgrade level for that ship name; Max throws
        // if GameData.Ships is empty.
        var l = GameData.Ships.Select(s => new
        {
            UpgradedAcceleration = s.CalculateUpgradedAcceleration(GetUpgradeLevel(s.ShipName)),
            UpgradedTopSpeed = s.CalculateUpgradedTopSpeed(GetUpgradeLevel(s.ShipName)),
            UpgradedHealth = s.CalculateUpgradedHealth(GetUpgradeLevel(s.ShipName))
        }).ToList();
        _highestShipAcceleration = l.Max(u => u.UpgradedAcceleration);
        _highestShipTopSpeed = l.Max(u => u.UpgradedTopSpeed);
        _highestShipHealth = l.Max(u => u.UpgradedHealth);
    }
}
