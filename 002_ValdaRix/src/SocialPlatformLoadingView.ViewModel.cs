using UnityEngine;

/// <summary>
/// The base view for the SocialPlatformLoadingView class
/// </summary>
public class SocialPlatformLoadingViewViewBase : SocialPlatformRootViewBase
{
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // This view adds no bindings to the social platform root and only supplies its model.
        var controller = GameManager.Container.Resolve<SocialPlatformRootController>();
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
