using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What one game session collected; each game starts a new one. LevelStreak counts the levels
/// completed in a row and outlives the session.
/// </summary>
public class GameSessionStats
{
    public static int LevelStreak;

    public int CurrencyCollected;
    public int ComboBonus;

    /// <summary>
    /// How many times each power-up was collected.
    /// </summary>
    public readonly Dictionary<PowerUpViewModel, int> PowerUpsCollected = new Dictionary<PowerUpViewModel, int>();

    private readonly List<DateTime> killTimes = new List<DateTime>();
    private int enemiesKilled;

    /// <summary>
    /// Each kill counted here also stamps KillTimes with the game time (Time.time), so kill gaps
    /// are measured on game time.
    /// </summary>
    public int EnemiesKilled
    {
        get { return enemiesKilled; }
        set
        {
            for (var kill = enemiesKilled; kill < value; kill++)
            {
                killTimes.Add(new DateTime().AddSeconds(Time.time));
            }

            enemiesKilled = value;
        }
    }

    public IEnumerable<DateTime> KillTimes
    {
        get { return killTimes; }
    }

    public void CollectPowerUp(PowerUpViewModel powerUp)
    {
        int count;
        PowerUpsCollected.TryGetValue(powerUp, out count);
        PowerUpsCollected[powerUp] = count + 1;
    }
}
