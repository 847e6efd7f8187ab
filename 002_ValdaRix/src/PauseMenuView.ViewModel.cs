using UnityEngine;

/// <summary>
/// The base view for the PauseMenuView class
/// </summary>
public class PauseMenuViewViewBase : GameRootViewBase
{
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // The pause menu resolves the game root controller and adds no bindings of its own.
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
