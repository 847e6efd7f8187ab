using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inherit from this base class to create a new implementation of CountdownView.
/// This class will use CountdownViewViewModel as its view mode. Override CreateViewModel to use a derived type.
/// This class will apply any changes on CountdownView (including subclasses) to the bound GameObject.
/// </summary>
public class CountdownView : CountdownViewViewBase {
	// Stub methods in CountdownView are called by base class.
    public Animator CuntdownAnimator;
    public Animator LevelAnimator;
    public Text LevelLabel;
    public override void CurrentLevelChanged(LevelViewModel level)
    {
        base.CurrentLevelChanged(level);
        SetLevelLabel();
    }
    public override void GameStateChanged(Invert.StateMachine.State value)
    {
        base.GameStateChanged(value);
    }

    public override void OnCountdown()
    {
        base.OnCountdown();
        
        // Party mode replaces the level label with a fixed banner. Otherwise the current level
        // number is shown.
        if (GameRoot.IsPartyMode)
            LevelLabel.text = "PARTY MODE!!!";
        else
            SetLevelLabel();

        LevelAnimator.SetTrigger("Start");
        CuntdownAnimator.SetTrigger("Start");
    }

    private void SetLevelLabel()
    {
        // A level number of zero or below leaves the label showing its previous text.
        if (GameRoot.CurrentLevelNumber > 0)
            LevelLabel.text = "Level " + GameRoot.CurrentLevelNumber;
    }

    public void StartGame()
    {
        GameRoot.StartGame.Execute(null);
    }

    public void SpawnPlayers()
    {
        // One player is spawned per connected joystick, so the joystick count is passed as the
        // argument.
        GameRoot.SpawnPlayers.Execute(JoystickManager.NumberOfJoysticks);
    }

    public void PlayBeepSound()
    {
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Beep, false);
    }

    public void PlayGoSound()
    {
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Go, false);
    }
}
