using UnityEngine;

/// <summary>
/// The base view for the GameRootView class
/// </summary>
public class GameRootViewViewBase : GameRootViewBase
{
    /// <summary>
    /// Serialized but hidden so the instance is kept with the scene, and the VirtualJoystick
    /// property fills it lazily.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private VirtualJoystick _VirtualJoystick;
    /// <summary>
    /// Parent transform for the enemy views that the Enemies collection binding creates.
    /// </summary>
    [UFGroup("Enemies")]
    [HideInInspector]
    public Transform _EnemiesContainer;
    /// <summary>
    /// Passed to the Enemies collection binding as its scene-first flag, next to the container.
    /// </summary>
    [UFGroup("Enemies")]
    [HideInInspector]
    public bool _EnemiesSceneFirst;
    [UFGroup("Players")]
    [HideInInspector]
    public Transform _PlayersContainer;
    [UFGroup("Players")]
    [HideInInspector]
    public bool _PlayersSceneFirst;
    [UFGroup("PowerUps")]
    [HideInInspector]
    public Transform _PowerUpsContainer;
    [UFGroup("PowerUps")]
    [HideInInspector]
    public bool _PowerUpsSceneFirst;
    [UFGroup("Turrets")]
    [HideInInspector]
    public Transform _TurretsContainer;
    [UFGroup("Turrets")]
    [HideInInspector]
    public bool _TurretsSceneFirst;
    /// <summary>
    /// The getter caches the result, so EnsureComponent runs only while the field is null and never
    /// adds a second VirtualJoystick.
    /// </summary>
    public virtual VirtualJoystick VirtualJoystick {
        get {
            // The ?? test skips Unity's overloaded null check, so a destroyed component that was
            // cached stays in the field and is returned as it is.
            return this._VirtualJoystick = (this._VirtualJoystick ?? this.gameObject.EnsureComponent<VirtualJoystick>());
        }
        set {
            this._VirtualJoystick = value;
        }
    }

    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // The controller comes from the shared container, so every view that resolves
        // GameRootController shares the same controller type.
        var controller = GameManager.Container.Resolve<GameRootController>();
        var model = this.RequestViewModel(controller);
        return model;
    }
    
    /// <summary>
    /// Called when the EnemiesCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreateEnemiesView(EnemyViewModel item)
    {
        // A null return skips this model, and no enemy view is made for it.
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the EnemiesCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void EnemiesAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a EnemiesCollection view row is removed
    /// </summary>
    public virtual void EnemiesRemoved(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called when the PlayersCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreatePlayersView(PlayerViewModel item)
    {
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the PlayersCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void PlayersAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a PlayersCollection view row is removed
    /// </summary>
    public virtual void PlayersRemoved(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called when the PowerUpsCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreatePowerUpsView(PowerUpViewModel item)
    {
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the PowerUpsCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void PowerUpsAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a PowerUpsCollection view row is removed
    /// </summary>
    public virtual void PowerUpsRemoved(ViewBase item)
    {
    }

    /// <summary>
    /// Called after GameState has changed
    /// </summary>
    public virtual void GameStateChanged(Invert.StateMachine.State value)
    {
        // These are separate if statements, not else-if, so a state that derives from more than
        // one of these types fires every matching hook, in this order.
        if (value is Countdown)
        {
            OnCountdown();
        }
        if (value is Playing)
        {
            OnPlaying();
        }
        if (value is GameOver)
        {
            OnGameOver();
        }
        if (value is LevelComplete)
        {
            OnLevelComplete();
        }
        if (value is Paused)
        {
            OnPaused();
        }
        if (value is GameInit)
        {
            OnGameInit();
        }
        if (value is GameWon)
        {
            OnGameWon();
        }
    }
    
    public virtual void OnCountdown()
    {
    }
    
    public virtual void OnPlaying()
    {
    }
    
    public virtual void OnGameOver()
    {
    }
    
    public virtual void OnLevelComplete()
    {
    }
    
    public virtual void OnPaused()
    {
    }
    
    public virtual void OnGameInit()
    {
    }
    
    public virtual void OnGameWon()
    {
    }

    /// <summary>
    /// Called after ControlType has changed
    /// </summary>
    public virtual void ControlTypeChanged(ControlType value)
    {
    }

    /// <summary>
    /// Refresh when a new item is added to UnlockedItemsCollection
    /// </summary>
    public virtual void UnlockedItemsAdded(UnlockedItemViewModel item)
    {
    }
    
    /// <summary>
    /// Refresh when an item is removed from UnlockedItemsCollection
    /// </summary>
    public virtual void UnlockedItemsRemoved(UnlockedItemViewModel item)
    {
    }
    /// <summary>
    /// Called when the TurretsCollection needs to create an item for the given model
    /// <para>Return the view that represents the passed in model, or null to skip</para>
    /// </summary>
    public virtual ViewBase CreateTurretsView(TurretViewModel item)
    {
        return this.InstantiateView(item);
    }
    
    /// <summary>
    /// Called after the TurretsCollection has added an item and initialized it
    /// <para>This is the most common place to call Bind, as the view will be fully initialized</para>
    /// </summary>
    public virtual void TurretsAdded(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after a TurretsCollection view row is removed
    /// </summary>
    public virtual void TurretsRemoved(ViewBase item)
    {
    }
    
    /// <summary>
    /// Called after CurrentLevel has changed
    /// </summary>
    public virtual void CurrentLevelChanged(LevelViewModel value)
    {
    }

    /// <summary>
    /// Each _Bind flag gates one binding in Bind, and clearing it leaves that part of the model
    /// unobserved by this view.
    /// </summary>
    [UFToggleGroup("Enemies")]
    [HideInInspector]
    public bool _BindEnemies = true;
    
    [UFToggleGroup("Players")]
    [HideInInspector]
    public bool _BindPlayers = true;
    
    [UFToggleGroup("PowerUps")]
    [HideInInspector]
    public bool _BindPowerUps = true;
    
    /// <summary>
    /// The editor requires GameStateChanged to be present before this binding can be turned on.
    /// </summary>
    [UFRequireInstanceMethod("GameStateChanged")]
    [UFToggleGroup("GameState")]
    [HideInInspector]
    public bool _BindGameState = true;
    
    [UFRequireInstanceMethod("ControlTypeChanged")]
    [UFToggleGroup("ControlType")]
    [HideInInspector]
    public bool _BindControlType = true;
    
    [UFToggleGroup("UnlockedItems")]
    [HideInInspector]
    public bool _BindUnlockedItems = true;
    
    [UFToggleGroup("Turrets")]
    [HideInInspector]
    public bool _BindTurrets = true;
    
    [UFToggleGroup("CurrentLevel")]
    [HideInInspector]
    public bool _BindCurrentLevel = true;

    /// <summary>
    /// Bind this view to the ViewModel
    /// </summary>
    public override void Bind() 
    {
        // The base binding runs first, so the GameRoot model is in place before the collections
        // and properties below are bound.
        base.Bind();
        if (this._BindEnemies)
        {
            // The as cast yields null for a model of another type, so the override receives null
            // in that case.
            this.BindToViewCollection<EnemyViewModel>(this.GameRoot._EnemiesProperty, viewModel => this.CreateEnemiesView(viewModel as EnemyViewModel), this.EnemiesAdded, this.EnemiesRemoved, this._EnemiesContainer,this._EnemiesSceneFirst);
        }
        if (this._BindPlayers)
        {
            this.BindToViewCollection<PlayerViewModel>(this.GameRoot._PlayersProperty, viewModel => this.CreatePlayersView(viewModel as PlayerViewModel), this.PlayersAdded, this.PlayersRemoved, this._PlayersContainer,this._PlayersSceneFirst);
        }
        if (this._BindPowerUps)
        {
            this.BindToViewCollection<PowerUpViewModel>(this.GameRoot._PowerUpsProperty, viewModel => this.CreatePowerUpsView(viewModel as PowerUpViewModel), this.PowerUpsAdded, this.PowerUpsRemoved, this._PowerUpsContainer,this._PowerUpsSceneFirst);
        }
        if (this._BindGameState)
        {
            this.BindProperty<Invert.StateMachine.State>(this.GameRoot._GameStateProperty, this.GameStateChanged);
        }
        if (this._BindControlType)
        {
            this.BindProperty<ControlType>(this.GameRoot._ControlTypeProperty, this.ControlTypeChanged);
        }
        if (this._BindUnlockedItems)
        {
            // The collection is bound without views, so UnlockedItems changes reach only the add
            // and remove callbacks and no child views are made.
            this.BindCollection<UnlockedItemViewModel>(this.GameRoot._UnlockedItemsProperty, this.UnlockedItemsAdded,this.UnlockedItemsRemoved);
        }
        if (this._BindTurrets)
        {
            this.BindToViewCollection<TurretViewModel>(this.GameRoot._TurretsProperty, viewModel => this.CreateTurretsView(viewModel as TurretViewModel), this.TurretsAdded, this.TurretsRemoved, this._TurretsContainer,this._TurretsSceneFirst);
        }
        if (this._BindCurrentLevel)
        {
            this.BindProperty<LevelViewModel>(this.GameRoot._CurrentLevelProperty, this.CurrentLevelChanged);
        }
    }
}
