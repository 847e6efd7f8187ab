/*
 * Extends the targeter controller for the player. It injects GameRootController and makes
 * PlayerViewModel the concrete view model. During Initialize it runs the targeter base setup
 * before the abstract InitializePlayer.
 */
using UnityEngine;

public abstract class PlayerControllerBase : TargeterController
{
#region Injections

    [Inject]
    public GameRootController GameRootController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new PlayerViewModel( this, true );
    }

    public virtual PlayerViewModel CreatePlayer()
    {
        return ( PlayerViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        base.Initialize( viewModel );

        InitializePlayer  ( ( PlayerViewModel )viewModel );
    }

    public abstract void InitializePlayer    ( PlayerViewModel player );
}
