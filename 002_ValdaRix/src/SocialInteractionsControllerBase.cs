/*
 * Base controller for social interaction view models. It creates SocialInteractionsViewModel and
 * passes initialization straight to the abstract InitializeSocialInteractions. It exposes the
 * injected root view models to subclasses and offers Share as an empty hook.
 */
using UnityEngine;

public abstract class SocialInteractionsControllerBase : Controller
{
    public abstract void InitializeSocialInteractions(SocialInteractionsViewModel socialInteractions);

    protected SocialInteractionsControllerBase()
    {
    }

    [Inject("GameRoot")]
    public GameRootViewModel GameRoot { get; set; }

    [Inject("MainMenuRoot")]
    public MainMenuRootViewModel MainMenuRoot { get; set; }

    [Inject("FacebookRoot")]
    public FacebookRootViewModel FacebookRoot { get; set; }

    [Inject("SocialPlatformRoot")]
    public SocialPlatformRootViewModel SocialPlatformRoot { get; set; }

    [Inject("ShopRoot")]
    public ShopRootViewModel ShopRoot { get; set; }

    [Inject("LevelsRoot")]
    public LevelsRootViewModel LevelsRoot { get; set; }

    [Inject("ShipCustomization")]
    public ShipCustomizationViewModel ShipCustomization { get; set; }

    public override ViewModel CreateEmpty()
    {
        // With true the constructor runs InitializeSocialInteractions once the view model is built.
        return new SocialInteractionsViewModel(this, true);
    }

    public virtual SocialInteractionsViewModel CreateSocialInteractions()
    {
        return (SocialInteractionsViewModel)Create();
    }

    /// <summary>
    /// Like the level base, this does not call base.Initialize. The cast to
    /// SocialInteractionsViewModel fails with InvalidCastException for any other view model.
    /// </summary>
    public override void Initialize(ViewModel viewModel)
    {
        InitializeSocialInteractions((SocialInteractionsViewModel)viewModel);
    }

    /// <summary>
    /// Empty default: sharing does nothing unless a subclass overrides Share, and arg is not read
    /// here.
    /// </summary>
    public virtual void Share(SocialInteractionsViewModel socialInteractions, string arg)
    {
    }
}
