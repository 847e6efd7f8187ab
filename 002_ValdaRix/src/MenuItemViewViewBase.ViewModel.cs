using UnityEngine;

/// <summary>
/// The base view for the MenuItemView class
/// </summary>
public class MenuItemViewViewBase : MainMenuRootViewBase
{
    /// <summary>
    /// Creates the view model for this view
    /// </summary>
    /// <returns></returns>
    public override ViewModel CreateModel()
    {
        // This view derives from the main menu root base, so it resolves the main menu controller.
        var controller = GameManager.Container.Resolve<MainMenuRootController>();
        var model = this.RequestViewModel(controller);
        return model;
    }

    /// <summary>
    /// Called after Stage has changed
    /// </summary>
    public virtual void StageChanged(MenuStages value)
    {
    }

    [UFRequireInstanceMethod("StageChanged")]
    [UFToggleGroup("Stage")]
    [HideInInspector]
    public bool _BindStage = true;

    /// <summary>
    /// Bind this view to the ViewModel
    /// </summary>
    public override void Bind() 
    {
        base.Bind();
        if (this._BindStage)
        {
            // StageChanged is the only hook this view adds, and it does nothing until a subclass
            // overrides it.
            this.BindProperty<MenuStages>(this.MainMenuRoot._StageProperty, this.StageChanged);
        }
    }
}
