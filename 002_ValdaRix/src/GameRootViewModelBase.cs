/*
 * Holds the game's top-level state: a GameState object, party-mode settings, the control type, the
 * current level and its number, and collections of enemies, players, power-ups, unlocked items and
 * turrets. Bind creates every property and hooks each collection's CollectionChanged event to an
 * empty virtual handler. It then builds the computed level number and subscribes ten commands to
 * GameState methods. The level number link is rebuilt through ResetCurrentLevelNumber, which Bind
 * calls once directly and again whenever the CurrentLevel binding fires. Its value comes from
 * ComputeCurrentLevelNumber and its dependents from GetCurrentLevelNumberDependents, and both are
 * virtual.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class GameRootViewModelBase : ViewModel {    
    /// <summary>
    /// Handle for the current level-number link. ResetCurrentLevelNumber disposes it before
    /// replacing it, so an old link is not left running alongside the new one.
    /// </summary>
    private System.IDisposable _CurrentLevelNumberDisposable;
    public GameState _GameStateProperty;
    public P<System.Boolean> _IsPartyModeProperty;
    public P<LevelViewModel> _CurrentLevelProperty;
    public P<ControlType> _ControlTypeProperty;
    public P<System.Int32> _PartyModeKillLimitProperty;
    public P<System.Int32> _PartyModeTimeLimitProperty;
    public P<System.Int32> _CurrentLevelNumberProperty;
    public ModelCollection<EnemyViewModel> _EnemiesProperty;
    public ModelCollection<PlayerViewModel> _PlayersProperty;
    public ModelCollection<PowerUpViewModel> _PowerUpsProperty;
    public ModelCollection<UnlockedItemViewModel> _UnlockedItemsProperty;
    public ModelCollection<TurretViewModel> _TurretsProperty;
    
    // Commands
    protected CommandWithSender<GameRootViewModel> _StartGame;
    protected CommandWithSender<GameRootViewModel> _CompleteLevel;
    protected CommandWithSender<GameRootViewModel> _LoseGame;
    protected CommandWithSender<GameRootViewModel> _StartCountdown;
    protected CommandWithSender<GameRootViewModel> _RestartGame;
    protected CommandWithSender<GameRootViewModel> _InitGame;
    protected CommandWithSender<GameRootViewModel> _PauseGame;
    protected CommandWithSender<GameRootViewModel> _ResumeGame;
    protected CommandWithSender<GameRootViewModel> _QuitGame;
    protected CommandWithSender<GameRootViewModel> _WinGame;
    protected CommandWithSender<GameRootViewModel> _ShowUnlockedItems;
    protected CommandWithSenderAndArgument<GameRootViewModel, int> _SpawnPlayers;
    protected CommandWithSender<GameRootViewModel> _SpawnEnemy;
    protected CommandWithSender<GameRootViewModel> _SpawnRandomPowerUp;
    protected CommandWithSenderAndArgument<GameRootViewModel, JoystickButton> _MakeSinglePlayerCharge;
    protected CommandWithSenderAndArgument<GameRootViewModel, JoystickButton> _MakeSinglePlayerRelease;
    protected CommandWithSender<GameRootViewModel> _StartNextLevel;
    protected CommandWithSenderAndArgument<GameRootViewModel, int> _StartLevel;
    protected CommandWithSenderAndArgument<GameRootViewModel, int> _SpawnPowerUp;
    protected CommandWithSenderAndArgument<GameRootViewModel, PlayerViewModel> _SpawnTurret;
    public GameRootViewModelBase(GameRootControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public GameRootViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
        // GameState must be created before the command subscriptions below, which take method
        // groups from this instance and would throw on a null one.
        _GameStateProperty = new GameState(this,"GameState");
        _IsPartyModeProperty = new P<System.Boolean>(this,"IsPartyMode");
        _CurrentLevelProperty = new P<LevelViewModel>(this,"CurrentLevel");
        _ControlTypeProperty = new P<ControlType>(this,"ControlType");
        _PartyModeKillLimitProperty = new P<System.Int32>(this,"PartyModeKillLimit");
        _PartyModeTimeLimitProperty = new P<System.Int32>(this,"PartyModeTimeLimit");
        _CurrentLevelNumberProperty = new P<System.Int32>(this,"CurrentLevelNumber");
        _EnemiesProperty = new ModelCollection<EnemyViewModel>(this,"Enemies");
        // Each collection gets its handler right after it is created. The handlers are empty
        // virtual methods here, so changes have no effect until a subclass overrides them.
        _EnemiesProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(EnemiesCollectionChanged);
        _PlayersProperty = new ModelCollection<PlayerViewModel>(this,"Players");
        _PlayersProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(PlayersCollectionChanged);
        _PowerUpsProperty = new ModelCollection<PowerUpViewModel>(this,"PowerUps");
        _PowerUpsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(PowerUpsCollectionChanged);
        _UnlockedItemsProperty = new ModelCollection<UnlockedItemViewModel>(this,"UnlockedItems");
        _UnlockedItemsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(UnlockedItemsCollectionChanged);
        _TurretsProperty = new ModelCollection<TurretViewModel>(this,"Turrets");
        _TurretsProperty.CollectionChanged += new System.Collections.ObjectModel.NotifyCollectionChangedEventHandler(TurretsCollectionChanged);
        // Runs only after every property exists, because building the link reads
        // _CurrentLevelNumberProperty and the Value of _CurrentLevelProperty. It is called here
        // once and again from the binding at the end of Bind.
        ResetCurrentLevelNumber();
        _StartGame.Subscribe(_GameStateProperty.Play);         
        _CompleteLevel.Subscribe(_GameStateProperty.CompleteLevel);         
        _LoseGame.Subscribe(_GameStateProperty.Lose);         
        _StartCountdown.Subscribe(_GameStateProperty.StartCountdown);         
        // RestartGame and InitGame reuse StartCountdown, so all three commands call the same
        // GameState method.
        _RestartGame.Subscribe(_GameStateProperty.StartCountdown);         
        _InitGame.Subscribe(_GameStateProperty.StartCountdown);         
        _PauseGame.Subscribe(_GameStateProperty.Pause);         
        _ResumeGame.Subscribe(_GameStateProperty.Resume);         
        _QuitGame.Subscribe(_GameStateProperty.Quit);         
        _WinGame.Subscribe(_GameStateProperty.Win);                
        // The dependents list is fixed when the link is built, and a link built while CurrentLevel
        // was null lists no dependents. Rebuilding on each CurrentLevel change brings that list up
        // to date.
        ViewBindings.BindProperty(this, this._CurrentLevelProperty, (p)=>{
            ResetCurrentLevelNumber();
         }, true);
    }
    /// <summary>
    /// Disposes any earlier link, then calls ToComputed with the compute delegate and the current
    /// dependents. The result is registered with DisposeWith against this view model and kept in
    /// the handle field.
    /// </summary>
    public virtual void ResetCurrentLevelNumber() {
        if (_CurrentLevelNumberDisposable != null) {
            _CurrentLevelNumberDisposable.Dispose();
        }
        {
            _CurrentLevelNumberDisposable = ViewBindings.DisposeWith(_CurrentLevelNumberProperty.ToComputed(() => ComputeCurrentLevelNumber(), GetCurrentLevelNumberDependents().ToArray()), this);
        }
    }
    /// <summary>
    /// One empty hook per collection, attached in Bind; a subclass overrides them to react to
    /// changes in the collections.
    /// </summary>
    protected virtual void EnemiesCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void PlayersCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void PowerUpsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void UnlockedItemsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    protected virtual void TurretsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    /// <summary>
    /// Returns 0, the default int, unless a subclass overrides it, so on its own this method always
    /// yields 0 for the level number.
    /// </summary>
    public virtual System.Int32 ComputeCurrentLevelNumber() {
        return default(System.Int32);
    }
    /// <summary>
    /// Yields _CurrentLevelProperty only while it holds a level. With Value null the sequence is
    /// empty and ToArray gives a zero-length array. Because this is an iterator, the null check
    /// runs only when ResetCurrentLevelNumber enumerates it.
    /// </summary>
    public virtual System.Collections.Generic.IEnumerable<IObservableProperty> GetCurrentLevelNumberDependents() {
        if (_CurrentLevelProperty.Value!= null) {
            yield return _CurrentLevelProperty;
        }
        yield break;
    }
}
