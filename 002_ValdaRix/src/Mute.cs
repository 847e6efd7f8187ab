/*
 * Keeps global audio pause in step with a saved preference and a UI toggle: on Awake it loads the
 * stored flag, shows it on the toggle and saves each change. IsMuted re-reads the preference on
 * every get.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[RequireComponent(typeof(Toggle))]
public class Mute : MonoBehaviour
{
    private const string MUTE_KEY = "mute";
    private const int DEFAULT_MUTE_VALUE = 0;

    protected void Awake()
    {
        LoadMuteStateFromMemory();

        Toggle muteToggle = GetComponent<Toggle>();
        muteToggle.graphic.gameObject.SetActive(true);
        muteToggle.isOn = IsMuted;
        muteToggle.onValueChanged.AddListener(delegate(bool isMuted) { IsMuted = isMuted; });

        // The first child Image other than the toggle graphic, inactive ones included, acts as the
        // unmuted icon, shown only while not muted.
        Image unMuteImage = GetComponentsInChildren<Image>(true).FirstOrDefault(i => i != muteToggle.graphic);
        if (unMuteImage)
        {
            unMuteImage.gameObject.SetActive(true);
            unMuteImage.enabled = !IsMuted;
            muteToggle.onValueChanged.AddListener(delegate(bool isMuted) { unMuteImage.enabled = !isMuted; });
        }
    }

    public static void LoadMuteStateFromMemory()
    {
        AudioListener.pause = PlayerPrefs.GetInt(MUTE_KEY, DEFAULT_MUTE_VALUE) != 0;
    }

    public static bool IsMuted
    {
        get
        {
            LoadMuteStateFromMemory();
            return AudioListener.pause;
        }
        set
        {
            AudioListener.pause = value;
            // Any nonzero stored value loads back as muted, since loading only compares against 0.
            PlayerPrefs.SetInt(MUTE_KEY, value ? 7 : 0);
        }
    }
}
