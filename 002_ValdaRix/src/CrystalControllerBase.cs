/*
 * Abstract base controller for crystal view models. It builds empty CrystalViewModel instances
 * bound to itself, and Initialize casts the incoming view model and hands it to the subclass's
 * InitializeCrystal.
 */
using UnityEngine;

public abstract class CrystalControllerBase : Controller
{
    /// <summary>
    /// Each root view model property is filled by injection under the string key given in its
    /// attribute.
    /// </summary>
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

    public abstract void InitializeCrystal(CrystalViewModel crystal);

    public override ViewModel CreateEmpty()
    {
        return new CrystalViewModel(this, true);
    }

    public virtual CrystalViewModel CreateCrystal()
    {
        // The cast throws InvalidCastException if Create returns anything other than a
        // CrystalViewModel.
        return (CrystalViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        InitializeCrystal((CrystalViewModel)viewModel);
    }

    public virtual void Collect(CrystalViewModel crystal)
    {
    }
}
