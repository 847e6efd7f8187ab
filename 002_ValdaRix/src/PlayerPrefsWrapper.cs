/*
 * Exposes sound and music volume as static properties stored in PlayerPrefs. Private typed helpers
 * prefix every key with a shared namespace. Volume getters fall back to 1 when nothing is stored.
 * As a component, its only work is to clear all PlayerPrefs when it starts, and ClearMemory can
 * also be called directly.
 */
using System;
using UnityEngine;

public class PlayerPrefsWrapper : MonoBehaviour
{
    #region Consts

    /// <summary>
    /// Prepended by every helper, so these keys stay apart from unprefixed ones; ClearMemory does
    /// not use it.
    /// </summary>
    private const string PLAYER_PREFS_PREFIX = "com.prirovel.fireliner.";
    private const string SOUND_VOLUME = "SoundVolume";
    private const string MUSIC_VOLUME = "MusicVolume";

    #endregion

	/// <summary>
	/// Wipes every PlayerPrefs entry, prefixed or not, each time this component starts, so both
	/// volumes read 1 until set again.
	/// </summary>
	protected void Start() {
		ClearMemory();
	}

    #region Values

    public static float SoundVolume
    {
        set { SetFloat(SOUND_VOLUME, value); }
        get { return GetFloat(SOUND_VOLUME, defaultValue: 1f); }
    }

	public static float MusicVolume {
		set { SetFloat(MUSIC_VOLUME, value); }
		get { return GetFloat(MUSIC_VOLUME, defaultValue: 1f); }
	}

	#endregion

    #region Methods

    public static void ClearMemory()
    {
        PlayerPrefs.DeleteAll();
    }

    #endregion

    #region Helper methods

    /// <summary>
    /// An empty stored string, or a missing key, comes back as null, not as "".
    /// </summary>
    private static string GetString(string key)
    {
        var value = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + key);
        return string.IsNullOrEmpty(value) ? null : value;
    }

    private static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + key, value);
    }

    private static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(PLAYER_PREFS_PREFIX + key, defaultValue);
    }

    private static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(PLAYER_PREFS_PREFIX + key, value);
    }

    private static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(PLAYER_PREFS_PREFIX + key, defaultValue);
    }

    private static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(PLAYER_PREFS_PREFIX + key, value);
    }

    /// <summary>
    /// Using a string because int has limits that don't allow huge numbers
    /// </summary>
    private static long GetLong(string key, long defaultValue)
    {
        // The default is stored as text, so a missing key parses back to the same value.
        var longStr = PlayerPrefs.GetString(PLAYER_PREFS_PREFIX + key, defaultValue.ToString());
        // A stored string that is not a number throws FormatException, and one outside the long
        // range throws OverflowException.
        return Convert.ToInt64(longStr);
    }

    /// <summary>
    /// Using a string because int has limits that don't allow huge numbers
    /// </summary>
    private static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(PLAYER_PREFS_PREFIX + key, value.ToString());
    }

    #endregion
}
