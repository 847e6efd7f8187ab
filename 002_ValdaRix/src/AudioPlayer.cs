/*
 * Keeps AudioSource references for general effects, weapons and power-ups, and plays them on
 * request. Callers reach it through the static Instance, which fetches the code-generated
 * singleton, and DontDestroySingleton is overridden to return true. Weapon and power-up names are
 * matched to fields through string switches. An unknown name returns null, logs a warning only
 * inside the editor, and plays nothing. PlaySound plays any given source, with or without a random
 * pitch.
 */
using ValdaRix.Extensions;
using UnityEngine;

public class AudioPlayer : ValdaRix.Singletons.CodeGeneratedSingleton {
    [Header("Misc")]
    public AudioSource Sparks;
    public AudioSource Explosion;

    public AudioSource PlayerExplosion;
    public AudioSource BossExplosion;
    public AudioSource EnemyExplosion;

    public AudioSource Beep;
    public AudioSource Go;
    public AudioSource Currency;
    public AudioSource Unlock;
    public AudioSource Equip;
    public AudioSource PlayButton;
    public AudioSource PlayButtonReverse;
    public AudioSource GameOver;
    public AudioSource Bump;
    public AudioSource Click;

    [Header("Weapons")]
    public AudioSource Blaster;
    public AudioSource ShotGun;
    public AudioSource Cannon;
    public AudioSource MissileLauncher;

    public AudioSource MegaBeam;
    public AudioSource MegaBeam_Charge;

    [Header("PowerUps")]
    public AudioSource CoolDowner;
    public AudioSource DoubleBarrel;
    public AudioSource ForceField;
    public AudioSource HealthPowerUp;
    public AudioSource MysteryPowerUp;
    public AudioSource Shield;
    public AudioSource SlowDown;
    public AudioSource SpeedUp;

    public static AudioPlayer Instance {
        get {
            return ValdaRix.Singletons.UnitySingleton.GetSynchronousCodeGeneratedInstance<AudioPlayer>();
        }
    }

    protected override bool DontDestroySingleton {
        get {
            return true;
        }
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~ Weapons ~~~~~~~~~~~~~~~~~~~~~~~~~ //
    public void PlayWeapon(string weaponName, bool isShootAndNotCharge = true) {
        AudioSource weaponAudio = GetWeaponAudioSource(weaponName, isShootAndNotCharge);
        // Unity's bool conversion on an Object is false for both null and destroyed sources, so an
        // unmatched name plays nothing.
        if (weaponAudio) {
            weaponAudio.PlayOneShotWithRandomPitch();
        }
    }

    private AudioSource GetWeaponAudioSource(string weaponName, bool isShootAndNotCharge = true) {
        // The charge variant is picked by a suffix. ("SpartanLaser", false) becomes
        // "SpartanLaser_Charge" and maps to MegaBeam_Charge. ("Blaster", false) becomes
        // "Blaster_Charge", which has no case and so returns null.
        var weapon = weaponName + (isShootAndNotCharge ? string.Empty : "_Charge");

        switch (weapon) {
            case "Blaster": return Blaster;
            case "ShotGun": return ShotGun;
            case "Cannon": return Cannon;
            case "MissileLauncher": return MissileLauncher;
            // The "SpartanLaser" key is what selects the MegaBeam fields.
            case "SpartanLaser": return MegaBeam;
            case "SpartanLaser_Charge": return MegaBeam_Charge;
            default:
                if (Application.isEditor) Debug.LogWarning("No audio for: " + weapon);
                return null;
        }
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~ Powerups ~~~~~~~~~~~~~~~~~~~~~~~~~ //
    public void PlayPowerUp(string powerUpName) {
        // Replace strips every "PowerUp" substring, so "HealthPowerUp" becomes "Health" and maps
        // to HealthPowerUp, while "SpeedUp" passes through unchanged. Power-ups play at normal
        // pitch, unlike weapons.
        AudioSource powerUpAudio = GetPowerUpAudioSource(powerUpName.Replace("PowerUp", string.Empty));
        if (powerUpAudio) {
            powerUpAudio.PlayOneShot();
        }
    }

    private AudioSource GetPowerUpAudioSource(string powerUpName) {
        switch (powerUpName) {
            case "CoolDowner": return CoolDowner;
            case "DoubleBarrel": return DoubleBarrel;
            case "ForceField": return ForceField;
            // The Health and Mystery fields keep a PowerUp suffix, but their switch keys are the
            // stripped names.
            case "Health": return HealthPowerUp;
            case "Mystery": return MysteryPowerUp;
            case "Shield": return Shield;
            case "SlowDown": return SlowDown;
            case "SpeedUp": return SpeedUp;
            default:
                if (Application.isEditor) Debug.LogWarning("No audio for: " + powerUpName);
                return null;
        }
    }

    public void PlaySound(AudioSource source, bool isRandomPitch = false) {
        // A null or destroyed source is ignored without a warning.
        if (source) {
            if (isRandomPitch) {
                source.PlayOneShotWithRandomPitch();
            }
            else {
                source.PlayOneShot();
            }
        }
    }
}
