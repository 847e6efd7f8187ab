using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base view for the GameOverView class
/// </summary>
public class GameOverViewViewBase : PauseMenuView
{
    /// <summary>
    /// This identifier makes the view ask for the shared GameRoot model instead of creating its own
    /// instance.
    /// </summary>
    public override string DefaultIdentifier {
        get {
            return "GameRoot";
        }
    }
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // This resolves the game root controller, since the view inherits from the pause menu and
        // shares its model.
        var controller = GameManager.Container.Resolve<GameRootController>();
        var model = this.RequestViewModel(controller);
        return model;
    }

    /// <summary>
    /// Bind this view to the ViewModel
    /// </summary>
    public override void Bind() 
    {
        base.Bind();
    }
}
