/*
 * Gets its view model from the game root controller and, once bound, forwards changes of the
 * root's game state and current level to overridable methods. Bind subscribes GameStateChanged and
 * CurrentLevelChanged to the GameRoot properties, each only when its inspector flag is true.
 * GameStateChanged then calls the empty On-hook that matches the new state's type, for subclasses
 * to fill in.
 */
using UnityEngine;

/// <summary>
/// The base view for the CountdownView class
/// </summary>
public class CountdownViewViewBase : GameRootViewBase
{
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // The controller comes from the shared GameManager container and is passed to
        // RequestViewModel, which supplies the model.
        var controller = GameManager.Container.Resolve<GameRootController>();
        var model = this.RequestViewModel(controller);
        return model;
    }

    /// <summary>
    /// Called after GameState has changed
    /// </summary>
    public virtual void GameStateChanged(Invert.StateMachine.State value)
    {
        // These are separate ifs, not else-ifs, so a state matching several listed types fires
        // each matching hook in this order. A null state matches none.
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
    /// Called after CurrentLevel has changed
    /// </summary>
    public virtual void CurrentLevelChanged(LevelViewModel value)
    {
    }

    /// <summary>
    /// When false, Bind skips the subscription and GameStateChanged never runs from property
    /// changes.
    /// </summary>
    [UFRequireInstanceMethod("GameStateChanged")]
    [UFToggleGroup("GameState")]
    [HideInInspector]
    public bool _BindGameState = true;
    
    [UFToggleGroup("CurrentLevel")]
    [HideInInspector]
    public bool _BindCurrentLevel = true;

    /// <summary>
    /// Bind this view to the ViewModel
    /// </summary>
    public override void Bind() 
    {
        // Base binding runs before the subscriptions below.
        base.Bind();
        if (this._BindGameState)
        {
            this.BindProperty<Invert.StateMachine.State>(this.GameRoot._GameStateProperty, this.GameStateChanged);
        }
        if (this._BindCurrentLevel)
        {
            this.BindProperty<LevelViewModel>(this.GameRoot._CurrentLevelProperty, this.CurrentLevelChanged);
        }
    }
}
