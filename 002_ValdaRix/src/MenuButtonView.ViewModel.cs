using UnityEngine;

/// <summary>
/// This base has no summary comment and binds only what MainMenuRootViewBase binds.
/// </summary>
public class MenuButtonViewBase : MainMenuRootViewBase
{
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        var controller = GameManager.Container.Resolve<MainMenuRootController>();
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
