/*
 * Unity-side base view for the game root: it gets its GameRootViewModel through RequestViewModel
 * from the GameRootController resolved in GameManager's container, seeds the model with the four
 * scene fields, and offers one Execute method per command. Each Execute method passes the view
 * model's command of the same name, plus any argument, to ExecuteCommand. Within this class the
 * scene values are copied only in InitializeViewModel, so editing the fields afterwards does not
 * change the model here.
 */
using System;
using Invert.uFrame.MVVM;
using UnityEngine;

[DiagramInfo("uFrameObvador")]
public abstract class GameRootViewBase : ViewBase
{
    /// <summary>
    /// Scene settings of the game root, copied into the view model in InitializeViewModel. This is
    /// where IsPartyMode comes from: the party scene sets _IsPartyMode.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _IsPartyMode;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public ControlType _ControlType;

    /// <summary>
    /// The kill and time limits are copied as plain ints with no range check, so zero or negative
    /// values reach the view model unchanged.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _PartyModeKillLimit;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _PartyModeTimeLimit;

    public override string DefaultIdentifier
    {
        // Same identifier the controller's injected GameRoot property is registered under.
        get { return "GameRoot"; }
    }

    public override Type ViewModelType
    {
        // Must stay in step with the cast in the GameRoot property and in InitializeViewModel,
        // which both assume this type.
        get { return typeof (GameRootViewModel); }
    }

    public GameRootViewModel GameRoot
    {
        // Typed access to ViewModelObject; the getter throws InvalidCastException if a view model
        // of another type was assigned.
        get { return (GameRootViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override ViewModel CreateModel()
    {
        // The controller comes from the global container; its CreateEmpty in
        // GameRootControllerBase is where a new GameRootViewModel is constructed.
        return RequestViewModel(GameManager.Container.Resolve<GameRootController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // Overwrites all four model properties with the scene values, whatever they held before.
        var viewModelCasted = (GameRootViewModel) viewModel;
        viewModelCasted.IsPartyMode = _IsPartyMode;
        viewModelCasted.ControlType = _ControlType;
        viewModelCasted.PartyModeKillLimit = _PartyModeKillLimit;
        viewModelCasted.PartyModeTimeLimit = _PartyModeTimeLimit;
    }

    public virtual void ExecuteStartGame()
    {
        // Every Execute method reads a command off GameRoot, so the view model must be set first;
        // with it null the property access throws NullReferenceException.
        ExecuteCommand(GameRoot.StartGame);
    }

    public virtual void ExecuteCompleteLevel()
    {
        ExecuteCommand(GameRoot.CompleteLevel);
    }

    public virtual void ExecuteLoseGame()
    {
        ExecuteCommand(GameRoot.LoseGame);
    }

    public virtual void ExecuteStartCountdown()
    {
        ExecuteCommand(GameRoot.StartCountdown);
    }

    public virtual void ExecuteRestartGame()
    {
        ExecuteCommand(GameRoot.RestartGame);
    }

    public virtual void ExecuteInitGame()
    {
        ExecuteCommand(GameRoot.InitGame);
    }

    public virtual void ExecutePauseGame()
    {
        ExecuteCommand(GameRoot.PauseGame);
    }

    public virtual void ExecuteResumeGame()
    {
        ExecuteCommand(GameRoot.ResumeGame);
    }

    public virtual void ExecuteQuitGame()
    {
        ExecuteCommand(GameRoot.QuitGame);
    }

    public virtual void ExecuteWinGame()
    {
        ExecuteCommand(GameRoot.WinGame);
    }

    public virtual void ExecuteShowUnlockedItems()
    {
        ExecuteCommand(GameRoot.ShowUnlockedItems);
    }

    public virtual void ExecuteSpawnPlayers(int arg)
    {
        // The int goes along with the command and arrives in GameRootControllerBase.SpawnPlayers
        // as numberOfPlayers.
        ExecuteCommand(GameRoot.SpawnPlayers, arg);
    }

    public virtual void ExecuteSpawnEnemy()
    {
        ExecuteCommand(GameRoot.SpawnEnemy);
    }

    public virtual void ExecuteSpawnRandomPowerUp()
    {
        ExecuteCommand(GameRoot.SpawnRandomPowerUp);
    }

    public virtual void ExecuteMakeSinglePlayerCharge(JoystickButton arg)
    {
        // The pressed button is forwarded as weaponKey; ExecuteMakeSinglePlayerRelease below does
        // the same for the release.
        ExecuteCommand(GameRoot.MakeSinglePlayerCharge, arg);
    }

    public virtual void ExecuteMakeSinglePlayerRelease(JoystickButton arg)
    {
        ExecuteCommand(GameRoot.MakeSinglePlayerRelease, arg);
    }

    public virtual void ExecuteStartNextLevel()
    {
        ExecuteCommand(GameRoot.StartNextLevel);
    }

    public virtual void ExecuteStartLevel(int arg)
    {
        // The int arrives in the controller as newLevelNumber.
        ExecuteCommand(GameRoot.StartLevel, arg);
    }

    public virtual void ExecuteSpawnPowerUp(int arg)
    {
        // The int arrives in the controller as powerUpCode.
        ExecuteCommand(GameRoot.SpawnPowerUp, arg);
    }

    public virtual void ExecuteSpawnTurret(PlayerViewModel arg)
    {
        // The player arrives in GameRootControllerBase.SpawnTurret as its player argument.
        ExecuteCommand(GameRoot.SpawnTurret, arg);
    }
}
