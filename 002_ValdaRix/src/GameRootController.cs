/*
 * Runs a game session on a GameRootViewModel, from setup through levels to a win, a loss, a
 * restart or a quit. InitGame works out which ships and weapons the user can still unlock and
 * watches for LevelComplete; StartGame then starts the power-up timers and either spawns the
 * level's enemies at staggered times or starts the party-mode time limit. Each enemy death
 * schedules a check that completes the level, and level completion refills health, unlocks items
 * and then either moves on or waits. Every subscription and timer goes into one shared
 * CompositeDisposable, which RestartGame and QuitGame clear so that pending timers stop. User data
 * and reporting are read from and written to ThisObvador.Instance throughout.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;

#endregion

public class GameRootController : GameRootControllerBase
{
    /// <summary>
    /// Seconds between staggered spawns: enemy i (from 0) appears at 0.2*(i+1) s, player i (from 1)
    /// at 0.2*(i-1) s, and death handlers for player i are delayed by a further 0.2*(i-1) s.
    /// </summary>
    private const double TARGETER_SPAWN_INTERVAL = 0.2d;

    /// <summary>
    /// Weapons not yet owned and not yet unlocked, filled in InitGame; UnlockWeapons removes
    /// entries as levels are beaten, so each weapon is unlocked at most once per session.
    /// </summary>
    private List<WeaponModel> lockedWeapons;

    /// <summary>
    /// Ships not yet owned and not yet unlocked, filled in InitGame and shrunk by UnlockShips in
    /// the same way as lockedWeapons.
    /// </summary>
    private List<ShipModel> lockedShips;

    private UniRx.CompositeDisposable _disposables;

    /// <summary>
    /// Lazily creates the composite that owns every timer and subscription here. Clear disposes
    /// them all but leaves the composite usable, so one instance serves the whole controller
    /// lifetime.
    /// </summary>
    private UniRx.CompositeDisposable Disposables
    {
        get { return this._disposables ?? (this._disposables = new UniRx.CompositeDisposable()); }
    }

    /// <summary>
    /// Intentionally does nothing; session setup happens in InitGame.
    /// </summary>
    public override void InitializeGameRoot(GameRootViewModel gameRoot)
    {
    }

    /// <summary>
    /// Runs once per LevelComplete, either straight away or after a 3 s delay for tier-end levels
    /// (see InitGame). It refills health before unlocking items, and it only starts the next level
    /// itself when no unlocked items are waiting.
    /// </summary>
    private void OnLevelCompleted()
    {
        var completedLevel = this.GameRoot.CurrentLevelNumber;

        // completedLevel / i > 0 holds exactly when completedLevel >= i, so finishing level 30
        // reports CompletedLevel_9 and CompletedLevel_27. Every threshold already passed is
        // reported again on each later completion.
        foreach (var i in new[]
                          {
                              9, 27, 45, 99
                          })
            if ((completedLevel / i) > 0)
                ThisObvador.Instance.ReportProgress("CompletedLevel_" + i);

        GameSessionStats.LevelStreak++;
        this.ReFillPlayersHealth();
        this.ReFillTurretsHealth();

        // Integer division rounds the level down to a multiple of LEVEL_TIERS; if LEVEL_TIERS were
        // 10, level 27 would give checkpoint 20.
        var currentCheckpoint = (this.GameRoot.CurrentLevelNumber / LevelController.LEVEL_TIERS) * LevelController.LEVEL_TIERS;
        var unlockedItems = this.UnlockItems(this.GameRoot.CurrentLevelNumber);

        // The stored level moves forward only when the checkpoint is above it. With a checkpoint
        // of 20 and a stored 15 it becomes 21; a stored 20 is left unchanged.
        if (currentCheckpoint > ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel)
            ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel = currentCheckpoint + 1;

        // When items were unlocked the next level is not started here;
        // CompleteLevelIfEnemiesAreDead also refuses to run while UnlockedItems is non-empty.
        if (!unlockedItems)
            this.GameRoot.StartNextLevel.Execute(null);
    }

    /// <summary>
    /// Appends newly unlocked ships, then weapons, to GameRoot.UnlockedItems. The result is true
    /// when that list is non-empty at all, so entries left over from earlier calls also count.
    /// </summary>
    private bool UnlockItems(int levelBeat)
    {
        var ships = this.UnlockShips(levelBeat);
        if (ships != null)
            this.GameRoot.UnlockedItems.AddRange(ships);
        var weapons = this.UnlockWeapons(levelBeat);
        if (weapons != null)
            this.GameRoot.UnlockedItems.AddRange(weapons);

        return this.GameRoot.UnlockedItems.Count > 0;
    }

    /// <summary>
    /// Moves every locked ship whose UnlockedAfterLevel &lt;= levelBeat out of lockedShips, reports
    /// an UnlockShip event for each, and returns view models for them. It returns null, not an
    /// empty sequence, when nothing unlocks.
    /// </summary>
    public IEnumerable<UnlockedItemViewModel> UnlockShips(int levelBeat)
    {
        // ToList takes a snapshot, so removing from lockedShips inside the loop below does not
        // disturb the enumeration.
        var newShips = this.lockedShips.Where(ship => ship.UnlockedAfterLevel <= levelBeat).ToList();
        if (newShips.Count > 0)
        {
            foreach (var ship in newShips)
            {
                this.lockedShips.Remove(ship);
                ThisObvador.Instance.ReportEvent("UnlockShip", ship);
            }
            // The Select is lazy; UnlockItems' AddRange enumerates it once, creating one view
            // model per unlocked ship.
            return newShips.Select(s => new UnlockedItemViewModel()
                                        {
                                            ItemId = s.ShipName,
                                            ItemName = s.DisplayName,
                                            IsUsePrefabForVisual = true
                                        });
        }

        return null;
    }

    /// <summary>
    /// Same rules as UnlockShips, applied to lockedWeapons and keyed by WeaponName; returns null
    /// when nothing unlocks.
    /// </summary>
    private IEnumerable<UnlockedItemViewModel> UnlockWeapons(int levelBeat)
    {
        var newWeapons = this.lockedWeapons.Where(weapon => weapon.UnlockedAfterLevel <= levelBeat).ToList();
        if (newWeapons.Count > 0)
        {
            foreach (var weapon in newWeapons)
            {
                this.lockedWeapons.Remove(weapon);
                ThisObvador.Instance.ReportEvent("UnlockWeapon", weapon);
            }
            return newWeapons.Select(s => new UnlockedItemViewModel()
                                          {
                                              ItemId = s.WeaponName,
                                              ItemName = s.DisplayName,
                                              IsUsePrefabForVisual = true
                                          });
        }

        return null;
    }

    /// <summary>
    /// Each threshold is tested on its own, so level 55 executes FirstWin, Level_20 and Level_50
    /// together. Already-reached thresholds are executed again on every call, and nothing happens
    /// without a SocialPlatformRoot.
    /// </summary>
    private void UnlockLevelAchievements(int completedLevel)
    {
        if (this.SocialPlatformRoot != null)
        {
            if (completedLevel >= 1)
                this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.FirstWin);

            if (completedLevel >= 20)
                this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.Level_20);

            if (completedLevel >= 50)
                this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.Level_50);

            if (completedLevel >= 100)
                this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.Level_100);
        }
    }

    /// <summary>
    /// Runs 2 s after each enemy death. The kill thresholds are strict, so exactly 10 total kills
    /// does not unlock Kills_10.
    /// </summary>
    private void UnlockKillAchievements()
    {
        if (this.SocialPlatformRoot != null)
        {
            if (ThisObvador.Instance.LoggedInUser.UserData.TotalKills > 10)
                this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.Kills_10);
            if (ThisObvador.Instance.LoggedInUser.UserData.TotalKills > 100)
                this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.Kills_100);

            // The scan is skipped once both multi-kill achievements are stored for the user.
            if (!ThisObvador.Instance.LoggedInUser.UserData.UnlockedAchievementIDs.Contains(AchievementID.DoubleKill.Name) ||
                !ThisObvador.Instance.LoggedInUser.UserData.UnlockedAchievementIDs.Contains(AchievementID.TripleKill.Name))
            {
                // The Hashtable acts as a set of kills (by their place among the sorted times, so
                // kills in the same frame each count) that lie within 0.5s of a neighbouring kill,
                // one run of close kills at a time; the longest run counts.
                // Kills at 0.0s, 0.3s and 2.0s give 2, which unlocks DoubleKill; 0.0s, 0.3s, 5.0s
                // and 5.2s also give 2, as two separate pairs.
                var kills = new Hashtable();
                var longestRun = 0;
                // Sorting puts kills that are close in time next to each other in the array. With
                // fewer than two kills the loop body never runs and longestRun stays 0.
                var sorted = this.GameRoot.SessionStats.KillTimes.OrderBy(t => t).ToArray();
                for (var i = 1; i < sorted.Length; i++)
                {
                    var last = sorted[i - 1];
                    var current = sorted[i];

                    var diff = current.Subtract(last).TotalSeconds;
                    if (diff < 0.5)
                    {
                        if (!kills.ContainsKey(i - 1))
                            kills.Add(i - 1, null);
                        if (!kills.ContainsKey(i))
                            kills.Add(i, null);
                    }
                    else
                        kills.Clear();
                    longestRun = Math.Max(longestRun, kills.Count);
                }

                if (longestRun > 0)
                {
                    if (longestRun >= 2)
                        this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.DoubleKill);
                    if (longestRun >= 3)
                        this.SocialPlatformRoot.UnlockAchievement.Execute(AchievementID.TripleKill);
                }
            }
        }
    }

    /// <summary>
    /// Posts the current level number and the user's total kills; does nothing without a
    /// SocialPlatformRoot.
    /// </summary>
    private void PostScores()
    {
        if (this.SocialPlatformRoot != null)
        {
            this.SocialPlatformRoot.PostLevelToLeaderboard.Execute(this.GameRoot.CurrentLevel.LevelNumber);
            this.SocialPlatformRoot.PostKillsToLeaderboard.Execute(ThisObvador.Instance.LoggedInUser.UserData.TotalKills);
        }
    }

    /// <summary>
    /// Only players below MaxHealth are revived, so a player at full health neither respawns nor
    /// gets a label.
    /// </summary>
    private void ReFillPlayersHealth()
    {
        foreach (var p in this.GameRoot.Players.Where(p => p.Ship.Health < p.Ship.MaxHealth))
        {
            this.ReviveTargeter(p);
        }
    }

    private void ReFillTurretsHealth()
    {
        foreach (var t in this.GameRoot.Turrets.Where(t => t.Ship.Health < t.Ship.MaxHealth))
        {
            this.ReviveTargeter(t);
        }
    }

    /// <summary>
    /// Adds half of MaxHealth, or all of it in party mode, and clamps to [0, MaxHealth]. With
    /// MaxHealth 100 and Health 30 the result is 80, or 130 clamped to 100 in party mode.
    /// </summary>
    private void ReviveTargeter(TargeterViewModel targeter)
    {
        var regenerateHealth = targeter.Ship.Health + targeter.Ship.MaxHealth*(this.GameRoot.IsPartyMode ? 1f : 0.5f);

        targeter.Ship.Health = Mathf.Clamp(regenerateHealth, 0, targeter.Ship.MaxHealth);

        // The death check comes after the health refill, so a dead targeter respawns with its
        // regenerated health. The label reads "FROM THE GRAVE!" only when exactly one player
        // exists.
        if (targeter.IsTargeterDead)
        {
            this.ExecuteCommand(targeter.Respawn);
            new Vector3(0, 0, -5f).PopLabel(this.GameRoot.Players.Count != 1 ? "RESPAWN!" : "FROM THE GRAVE!");
        }
    }

    /// <summary>
    /// Schedules one power-up after a random 10–20 s (3–7 s in party mode), and each firing
    /// schedules the next, which forms a chain.
    /// </summary>
    private void WaitRandomSecondsAndSpawnPowerUp()
    {
        var time = UnityEngine.Random.Range((this.GameRoot.IsPartyMode ? 3f : 10f), (this.GameRoot.IsPartyMode ? 7f : 20f));
        var spawnPowerUpTimer = UniRx.Observable.Timer(TimeSpan.FromSeconds(time)).Subscribe(
                                                       l =>
                                                       {
                                                           // If the game is not Playing when the timer fires,
                                                           // no power-up spawns and nothing is rescheduled, so
                                                           // the chain ends until StartGame starts a new one.
                                                           if (this.GameRoot.GameState is Playing)
                                                           {
                                                               this.GameRoot.SpawnRandomPowerUp.Execute(null);
                                                               this.WaitRandomSecondsAndSpawnPowerUp();
                                                           }
                                                       }
                                                   );
        // Registering the timer lets RestartGame and QuitGame cancel a pending spawn.
        spawnPowerUpTimer.AddTo(this.Disposables);
    }

    private static PowerUpTypes[] powerUpTypes;

    /// <summary>
    /// Caches every PowerUpTypes value on first access; the array is static and shared by all
    /// instances.
    /// </summary>
    public static PowerUpTypes[] PowerUpTypeCollection
    {
        get
        {
            return powerUpTypes ?? (powerUpTypes = (PowerUpTypes[])Enum.GetValues(typeof(PowerUpTypes)));
        }
    }

    /// <summary>
    /// Without a type, a value is taken from PowerUpTypeCollection via GetRandomItem; each known
    /// type is built by a fresh controller of its own kind. A type not listed in the switch yields
    /// null.
    /// </summary>
    public static PowerUpViewModel GeneratePowerUpByTypeOrRandom(PowerUpTypes? type = null)
    {
        var t = (type == null) ? PowerUpTypeCollection.GetRandomItem() : type.Value;

        switch (t)
        {
            case PowerUpTypes.CoolDowner:
                return new CoolDownerPowerUpController().CreateCoolDownerPowerUp();
            case PowerUpTypes.SpeedUp:
                return new SpeedUpPowerUpController().CreateSpeedUpPowerUp();
            case PowerUpTypes.SlowDown:
                return new SlowDownPowerUpController().CreateSlowDownPowerUp();
            case PowerUpTypes.DoubleBarrel:
                return new DoubleBarrelPowerUpController().CreateDoubleBarrelPowerUp();
            case PowerUpTypes.ForceField:
                return new ForceFieldPowerUpController().CreateForceFieldPowerUp();
            case PowerUpTypes.Shield:
                return new ShieldPowerUpController().CreateShieldPowerUp();
            case PowerUpTypes.Health:
                return new HealthPowerUpController().CreateHealthPowerUp();
            case PowerUpTypes.Mystery:
                return new MysteryPowerUpController().CreateMysteryPowerUp();
            default:
                return null;
        }
    }

    /// <summary>
    /// Both state subscriptions are attached before the power-up joins GameRoot.PowerUps. Becoming
    /// Active records the pickup in SessionStats, and becoming InActive removes the power-up from
    /// the game.
    /// </summary>
    private void AddPowerUpToGame(PowerUpTypes? powerUpType = null)
    {
        var newPowerUp = GeneratePowerUpByTypeOrRandom(powerUpType);

        var pickedUpTimer = newPowerUp.PowerUpStateProperty.Where(s => s is Active).Subscribe(
                                                                  s => { this.GameRoot.SessionStats.CollectPowerUp(newPowerUp); }
                                                              );
        pickedUpTimer.AddTo(this.Disposables);

        var powerUpInactivatedTimer = newPowerUp.PowerUpStateProperty.Where(s => s is InActive).Subscribe(
                                                                            s => { this.GameRoot.PowerUps.Remove(newPowerUp); }
                                                                        );
        powerUpInactivatedTimer.AddTo(this.Disposables);

        this.GameRoot.PowerUps.Add(newPowerUp);
    }

    /// <summary>
    /// Watches for the enemy's Dead state first, then revives it (restoring health and respawning
    /// it if dead) before adding it to GameRoot.Enemies.
    /// </summary>
    private void AddEnemyToGame(EnemyViewModel enemy)
    {
        var targeterDisabledTimer = enemy.TargeterStateProperty.Where(s => s is Dead)
                                         .Subscribe(
                                             _ => { this.OnEnemyDeath(enemy); }
                                         );
        targeterDisabledTimer.AddTo(this.Disposables);

        this.ReviveTargeter(enemy);
        this.GameRoot.Enemies.Add(enemy);
    }

    /// <summary>
    /// Removes the enemy and counts the kill at once, while the level check (0.5 s) and the
    /// kill-achievement scan (2 s) run on delays. Several deaths close together each schedule their
    /// own check.
    /// </summary>
    private void OnEnemyDeath(EnemyViewModel enemy)
    {
        this.GameRoot.Enemies.Remove(enemy);

        this.GameRoot.SessionStats.EnemiesKilled++;

        // Because each death schedules a check, the LevelComplete guard in
        // CompleteLevelIfEnemiesAreDead stops repeated checks from executing CompleteLevel again
        // once the state has become LevelComplete.
        var checkLevelState = UniRx.Observable.Timer(TimeSpan.FromSeconds(0.5)).Subscribe(l => { this.CompleteLevelIfEnemiesAreDead(); });
        checkLevelState.AddTo(this.Disposables);
        var killProgress = UniRx.Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(l => this.UnlockKillAchievements());
        killProgress.AddTo(this.Disposables);

        ThisObvador.Instance.ReportEventToGamesPlatform("Kill", 1);
    }

    /// <summary>
    /// All three conditions must hold: no enemies left, no unlocked items awaiting display, and the
    /// game not already in LevelComplete.
    /// </summary>
    private void CompleteLevelIfEnemiesAreDead()
    {
        if (this.GameRoot.Enemies.Count == 0 && this.GameRoot.UnlockedItems.Count == 0 && !(this.GameRoot.GameState is LevelComplete))
            this.GameRoot.CompleteLevel.Execute();
    }

    /// <summary>
    /// Schedules one timer per level enemy, so with three enemies they appear at 0.2, 0.4 and 0.6
    /// s.
    /// </summary>
    private void SpawnLevelEnemies()
    {
        for (var i = 0; i < this.GameRoot.CurrentLevel.Enemies.Count; i++)
        {
            // Copying into a local declared inside the loop gives each timer its own enemy; a
            // lambda that read i would see the loop's final value.
            var levelEnemy = this.GameRoot.CurrentLevel.Enemies[i];
            var enemyTimer = UniRx.Observable.Timer(TimeSpan.FromSeconds((TARGETER_SPAWN_INTERVAL)*(i + 1)))
                                 .Subscribe(
                                     a => { this.AddEnemyToGame(levelEnemy); }
                                 );

            enemyTimer.AddTo(this.Disposables);
        }
    }

    /// <summary>
    /// Disposes every pending timer and subscription, stopping delayed spawns, level checks and
    /// power-up chains.
    /// </summary>
    private void DisposeUndisposedDisposables()
    {
        this.Disposables.Clear();
    }

    /// <summary>
    /// Resets session stats, builds the lockable item lists from the user's stored level and owned
    /// items, and subscribes to LevelComplete before starting the current level.
    /// </summary>
    public override void InitGame(GameRootViewModel gameRoot)
    {
        base.InitGame(gameRoot);

        gameRoot.SessionStats = new GameSessionStats();
        ThisObvador.Instance.ReportEvent("StartGame", null);

        var userLevel = ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel;

        // Keeps weapons with UnlockedAfterLevel >= the user's stored level that the user does not
        // own; weapons with a lower threshold never enter the list, so they are never unlocked
        // this session.
        this.lockedWeapons =
            ThisObvador.Instance.Weapons.Where(
                weapon => weapon.UnlockedAfterLevel - userLevel >= 0 &&
                          !ThisObvador.Instance.LoggedInUser.UserData.OwnedWeaponNames.Contains(weapon.WeaponName)).ToList();
        this.lockedShips =
            ThisObvador.Instance.Ships.Where(
                ship => ship.UnlockedAfterLevel - userLevel >= 0 &&
                        ThisObvador.Instance.LoggedInUser.UserData.OwnedShips.All(o => o.ShipName != ship.ShipName)).ToList();

        // A level that is an exact multiple of LEVEL_TIERS waits 3 s before OnLevelCompleted runs,
        // while any other level is handled immediately. That delayed call is also registered, so a
        // restart within the 3 s cancels it.
        var levelCompletedTimer = gameRoot.GameStateProperty.Where(s => s is LevelComplete).Subscribe(
                                                                       s =>
                                                                       {
                                                                           if (gameRoot.CurrentLevelNumber % LevelController.LEVEL_TIERS != 0)
                                                                               this.OnLevelCompleted();
                                                                           else
                                                                           {
                                                                               var hugeMessageTimer = UniRx.Observable.Timer(TimeSpan.FromSeconds(3d))
                                                                                                           .Subscribe(_ => this.OnLevelCompleted());
                                                                               hugeMessageTimer.AddTo(this.Disposables);
                                                                           }
                                                                       }
                                                                   );
        levelCompletedTimer.AddTo(this.Disposables);

        this.StartLevel(gameRoot, gameRoot.CurrentLevelNumber);
    }

    /// <summary>
    /// The level setup is passed to DoWhenGotGameData as a callback. A level that can start is
    /// prepared and its countdown starts; one needing a freemium purchase shows a popup; otherwise
    /// the callback does nothing.
    /// </summary>
    public override void StartLevel(GameRootViewModel gameRoot, int newLevelNumber)
    {
        base.StartLevel(gameRoot, newLevelNumber);
        ThisObvador.Instance.DoWhenGotGameData(this, (gameData) =>
                                              {
                                                  if (ThisObvador.Instance.CanStartLevel(newLevelNumber))
                                                  {
                                                      ThisObvador.Instance.ReportEvent("StartLevel", newLevelNumber);
                                                      gameRoot.CurrentLevel = new LevelViewModel(new LevelController(), true) { LevelNumber = newLevelNumber };
                                                      gameRoot.CurrentLevel.PrepLevel.Execute();
                                                      this.ExecuteCommand(gameRoot.StartCountdown);
                                                  }
                                                  else if (ThisObvador.Instance.IsFreemiumPurchaseNeeded(newLevelNumber))
                                                  {
                                                      // The first action retries StartLevel with the same
                                                      // level number; the second reports the refusal and
                                                      // quits the game.
                                                      FreemiumTrialEndedPopUp.Show(
                                                          () => this.ExecuteCommand(gameRoot.StartLevel, newLevelNumber),
                                                          () =>
                                                          {
                                                              ThisObvador.Instance.ReportEvent("NoALLLevelsForYou", null);
                                                              this.ExecuteCommand(gameRoot.QuitGame);
                                                          },
                                                          true
                                                          );
                                                  }
                                              }, true);
    }

    /// <summary>
    /// At a multiple of LEVEL_TIERS the game is won unless it is already GameWon; in that state a
    /// tier-end level moves on to level + 1 instead.
    /// </summary>
    public override void StartNextLevel(GameRootViewModel gameRoot)
    {
        base.StartNextLevel(gameRoot);
        if (!(gameRoot.GameState is GameWon) && gameRoot.CurrentLevelNumber%LevelController.LEVEL_TIERS == 0)
            this.ExecuteCommand(gameRoot.WinGame);
        else
            this.ExecuteCommand(gameRoot.StartLevel, gameRoot.CurrentLevelNumber + 1);
    }

    /// <summary>
    /// Builds players only while none exist, which avoids duplicates. Player i is taken from
    /// OtherUsers[i] when present, otherwise from the logged-in user.
    /// </summary>
    public override void SpawnPlayers(GameRootViewModel gameRoot, int numberOfPlayers)
    {
        if (this.GameRoot.Players.Count == 0)
            ThisObvador.Instance.DoWhenGotGameData(this, (gameData) =>
                                                  {
                                                      for (var i = 1; i <= numberOfPlayers; i++)
                                                      {
                                                          var player = !ThisObvador.Instance.OtherUsers.ContainsKey(i)
                                                                     ? ThisObvador.Instance.LoggedInUser
                                                                     : ThisObvador.Instance.OtherUsers[i];

                                                          var shipName = player.UserData.EquippedItems.ShipName;
                                                          var ownedShip = player.GetOwnedShipByName(shipName);
                                                          var shipModel = ThisObvador.Instance.GetShipByName(shipName, true);
                                                          var newShip = shipModel.CreateShipViewModel(player).LoadPlayerSlots(player, ownedShip);
                                                          // Acceleration, top speed, health, max health and
                                                          // weapon damage are all scaled by the game data's
                                                          // PlayerModifier; scaling health and max health
                                                          // together keeps the ship at full health.
                                                          newShip.AccelerationProperty.ResetValue(newShip.Acceleration*gameData.PlayerModifier);
                                                          newShip.TopSpeedProperty.ResetValue(newShip.TopSpeed*gameData.PlayerModifier);
                                                          newShip.HealthProperty.ResetValue(newShip.Health*gameData.PlayerModifier);
                                                          newShip.MaxHealthProperty.ResetValue(newShip.MaxHealth*gameData.PlayerModifier);
                                                          newShip.Weapon.DamageProperty.ResetValue(newShip.Weapon.Damage*gameData.PlayerModifier);

                                                          // In party mode each player is its own group,
                                                          // numbered by player number; otherwise all players
                                                          // share group 7.
                                                          var newPlayer = new PlayerViewModel(new PlayerController(), true)
                                                                          {
                                                                              AutoShoot = true,
                                                                              AutoTarget = true,
                                                                              PlayerNumber = i,
                                                                              Group = gameRoot.IsPartyMode ? i : 7,
                                                                              Ship = newShip
                                                                          };

                                                          if (gameRoot.IsPartyMode)
                                                          {
                                                              // In party mode a dead player is revived after 1 s
                                                              // plus the player's stagger offset, so player 2
                                                              // waits 1.2 s.
                                                              var reviveTimer = newPlayer.TargeterStateProperty.Where(s => s is Dead)
                                                                                         .Delay(TimeSpan.FromSeconds(1d + (TARGETER_SPAWN_INTERVAL*(i - 1))))
                                                                                         .Subscribe(s => { this.ReviveTargeter(newPlayer); });
                                                              reviveTimer.AddTo(this.Disposables);

                                                              // The match is won once a player's kills reach the kill limit.
                                                              var killLimitTimer = newPlayer.KillsProperty.Where(k => k >= gameRoot.PartyModeKillLimit)
                                                                                            .Subscribe(k => { this.WinPartyMatch(gameRoot); });
                                                              killLimitTimer.AddTo(this.Disposables);
                                                          }
                                                          else
                                                          {
                                                              // Outside party mode, after the same delay the game
                                                              // is lost only if every player in GameRoot.Players
                                                              // is dead at that moment.
                                                              var gameOverTimer = newPlayer.TargeterStateProperty.Where(s => s is Dead)
                                                                                           .Delay(TimeSpan.FromSeconds(1d + (TARGETER_SPAWN_INTERVAL*(i - 1))))
                                                                                           .Subscribe(s =>
                                                                                                      {
                                                                                                          if (gameRoot.Players.All(p => p.IsTargeterDead))
                                                                                                              gameRoot.LoseGame.Execute();
                                                                                                      });
                                                              gameOverTimer.AddTo(this.Disposables);
                                                          }

                                                          // Binds the player's SpawnTurret command so that
                                                          // executing it spawns a turret through GameRoot with
                                                          // this player.
                                                          ViewBindings.BindCommandExecuted(newPlayer, newPlayer.SpawnTurret, () => gameRoot.SpawnTurret.Execute(newPlayer));

                                                          // Player 1 is added at once and each later player
                                                          // 0.2 s after the one before.
                                                          var playerTimer = UniRx.Observable.Timer(TimeSpan.FromSeconds((TARGETER_SPAWN_INTERVAL)*(i - 1))).Subscribe(
                                                              a => { this.GameRoot.Players.Add(newPlayer); }
                                                          );
                                                          playerTimer.AddTo(this.Disposables);
                                                      }
                                                  }, true);
    }

    /// <summary>
    /// Returns immediately; enemies enter only through the SpawnLevelEnemies timers.
    /// </summary>
    public override void SpawnEnemy(GameRootViewModel gameRoot)
    {
        return;
    }

    public override void SpawnRandomPowerUp(GameRootViewModel gameRoot)
    {
        this.AddPowerUpToGame();
    }

    /// <summary>
    /// The integer code is cast straight to PowerUpTypes and handed to the generator.
    /// </summary>
    public override void SpawnPowerUp(GameRootViewModel gameRoot, int powerUpCode)
    {
        this.AddPowerUpToGame((PowerUpTypes)powerUpCode);
    }

    /// <summary>
    /// Subscriptions are disposed before the collections are cleared, so pending timers cannot add
    /// enemies, players or power-ups to the cleared game. The game is then reinitialised and
    /// Unity's timeScale is set back to 1 so time runs normally.
    /// </summary>
    public override void RestartGame(GameRootViewModel gameRoot)
    {
        this.DisposeUndisposedDisposables();
        gameRoot.Players.Clear();
        gameRoot.Enemies.Clear();
        gameRoot.Turrets.Clear();
        gameRoot.PowerUps.Clear();
        // A lost streak ends at the restart, not at the loss, so the game-over retry still sees it.
        GameSessionStats.LevelStreak = 0;
        gameRoot.InitGame.Execute();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Builds one event batch: GameOver with the level number, plus one counter per collected
    /// power-up type.
    /// </summary>
    public override void LoseGame(GameRootViewModel gameRoot)
    {
        var events = new Dictionary<string, int> {{"GameOver", gameRoot.CurrentLevelNumber}};

        foreach (var pair in gameRoot.SessionStats.PowerUpsCollected)
        {
            // The event name comes from the key's runtime type with "ViewModel" removed; each pair
            // adds one, so two ShieldPowerUpViewModel keys give CollectPowerUp_ShieldPowerUp = 2.
            var key = pair.Key.GetType().Name.Replace("ViewModel", string.Empty);
            var eventName = "CollectPowerUp_" + key;
            if (!events.ContainsKey(eventName))
                events.Add(eventName, 0);
            events[eventName]++;
        }

        // The counts are boxed into an object-valued dictionary to suit ReportEvents.
        ThisObvador.Instance.ReportEvents(events.ToDictionary(pair => pair.Key, pair => (object)pair.Value));

        // Players are cleared before the achievements are unlocked; the lost level is not a
        // completed one.
        gameRoot.Players.Clear();
        this.UnlockLevelAchievements(this.GameRoot.CurrentLevelNumber - 1);
    }

    /// <summary>
    /// Starts the power-up chain in every mode. Level enemies spawn only outside party mode, while
    /// party mode instead schedules a time-limit win.
    /// </summary>
    public override void StartGame(GameRootViewModel gameRoot)
    {
        this.WaitRandomSecondsAndSpawnPowerUp();
        if (!gameRoot.IsPartyMode)
            this.SpawnLevelEnemies();
        else
        {
            // The match also ends once the time limit (in seconds) runs out.
            var timeLimitTimer = UniRx.Observable.Timer(TimeSpan.FromSeconds(gameRoot.PartyModeTimeLimit)).Subscribe(l => this.WinPartyMatch(gameRoot));
            timeLimitTimer.AddTo(this.Disposables);
        }
    }

    /// <summary>
    /// Reached from both the kill limit and the time limit.
    /// </summary>
    private void WinPartyMatch(GameRootViewModel gameRoot)
    {
        // The first limit reached ends the match; GameWonView names the winner.
        if (gameRoot.GameState is Playing)
            this.ExecuteCommand(gameRoot.WinGame);
    }

    /// <summary>
    /// Charging and releasing act only on the first player in Players; with no players nothing
    /// happens.
    /// </summary>
    public override void MakeSinglePlayerCharge(GameRootViewModel gameRoot, JoystickButton weaponKey)
    {
        base.MakeSinglePlayerCharge(gameRoot, weaponKey);
        var player = gameRoot.Players.FirstOrDefault();
        if (player != null)
        {
            player.ChargeWeapon.Execute(weaponKey);
        }
    }

    public override void MakeSinglePlayerRelease(GameRootViewModel gameRoot, JoystickButton weaponKey)
    {
        base.MakeSinglePlayerRelease(gameRoot, weaponKey);
        var player = gameRoot.Players.FirstOrDefault();
        if (player != null)
        {
            player.ReleaseWeapon.Execute(weaponKey);
        }
    }

    /// <summary>
    /// Uses the same owner lookup as SpawnPlayers and returns when the owner has no turrets left.
    /// The turret shares the player's group and uses the owner's equipped ship.
    /// </summary>
    public override void SpawnTurret(GameRootViewModel gameRoot, PlayerViewModel player)
    {
        base.SpawnTurret(gameRoot, player);

        var turretOwner = !ThisObvador.Instance.OtherUsers.ContainsKey(player.PlayerNumber)
                        ? ThisObvador.Instance.LoggedInUser
                        : ThisObvador.Instance.OtherUsers[player.PlayerNumber];

        if (turretOwner.UserData.Turrets <= 0) return;

        var shipName = turretOwner.UserData.EquippedItems.ShipName;
        var turret = new TurretViewModel(new TurretController(), true)
                     {
                         AutoShoot = true,
                         AutoTarget = true,
                         StunTime = 0.1f,
                         Group = player.Group,
                         Ship = ThisObvador.Instance.GetShipByName(shipName, true).CreateShipViewModel(turretOwner).LoadPlayerSlots(turretOwner, turretOwner.GetOwnedShipByName(shipName))
                     };
        // The turret starts at full health taken from the player's current health: a player at 80
        // with a factor of 0.5 gives a turret at 40/40.
        turret.Ship.Health = player.Ship.Health*ThisObvador.Instance.GameData.TurretHealthFactor;
        turret.Ship.MaxHealth = turret.Ship.Health;

        var turretDeathTimer = turret.TargeterStateProperty.Where(s => s is Dead)
                                     .Subscribe(s => { this.GameRoot.Turrets.Remove(turret); });
        turretDeathTimer.AddTo(this.Disposables);

        this.GameRoot.Turrets.Add(turret);

        // One turret is spent only after the turret has joined the game.
        turretOwner.UserData.Turrets--;
    }

    /// <summary>
    /// Living turrets are credited back to the logged-in user before data is synced. Then
    /// RestartGame clears and reinitialises the session.
    /// </summary>
    public override void QuitGame(GameRootViewModel gameRoot)
    {
        base.QuitGame(gameRoot);
        ThisObvador.Instance.LoggedInUser.UserData.Turrets += gameRoot.Turrets.Count(t => t.IsTargeterDead == false);

        ThisObvador.Instance.ReportEvent("QuitToMenu", gameRoot.IsPartyMode ? "PartyMode" : gameRoot.CurrentLevelNumber.ToString());
        ThisObvador.Instance.SyncData(true);

        this.RestartGame(gameRoot);
        // Clears again after RestartGame, because its InitGame.Execute can register new
        // subscriptions.
        this.DisposeUndisposedDisposables();

        if (Everyplay.IsRecording())
            Everyplay.StopRecording();

        // Forces a garbage collection after the session's objects are dropped.
        System.GC.Collect();
    }

    /// <summary>
    /// Unlocks level achievements for the current level, posts scores, reports the completed series
    /// and syncs user data.
    /// </summary>
    public override void WinGame(GameRootViewModel gameRoot)
    {
        base.WinGame(gameRoot);

        this.UnlockLevelAchievements(this.GameRoot.CurrentLevelNumber);
        this.PostScores();
        ThisObvador.Instance.ReportEvent("LevelSeriesCompleted", this.GameRoot.CurrentLevelNumber);

        ThisObvador.Instance.SyncData(true);
    }
}
