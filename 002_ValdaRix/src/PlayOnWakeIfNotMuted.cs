/*
 * Plays the attached clip once on Awake unless muted, keeping the object across scene loads until
 * the clip's length has passed.
 */
using UnityEngine;
using ValdaRix.Extensions;

[RequireComponent(typeof(AudioSource))]
public class PlayOnWakeIfNotMuted : MonoBehaviour
{
    public AudioSource Audio;

    protected void Awake()
    {
        if (!Mute.IsMuted)
        {
            DontDestroyOnLoad(gameObject);
            Audio.PlayOneShot();
            Destroy(gameObject, Audio.clip.length);
        }
    }
}
