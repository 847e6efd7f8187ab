/*
 * Base controller for level view models. It builds LevelViewModel instances and passes their
 * initialization to the abstract InitializeLevel. It also exposes injected root view models and
 * controllers to subclasses, along with two empty level hooks.
 */
using UnityEngine;

public abstract class LevelControllerBase : Controller
{
    public abstract void InitializeLevel(LevelViewModel level);

    protected LevelControllerBase()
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

    [Inject]
    public GameRootController GameRootController { get; set; }

    [Inject]
    public LevelsRootController LevelsRootController { get; set; }

    [Inject]
    public EnemyController EnemyController { get; set; }

    public override ViewModel CreateEmpty()
    {
        // With true the constructor runs Initialize below, and only after the view model is
        // fully built.
        return new LevelViewModel(this, true);
    }

    public virtual LevelViewModel CreateLevel()
    {
        // The explicit cast throws InvalidCastException if Create returns a view model of another
        // type.
        return (LevelViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        // There is no base.Initialize call here, so the view model goes straight to
        // InitializeLevel. A view model that is not a LevelViewModel fails the cast.
        InitializeLevel((LevelViewModel)viewModel);
    }

    /// <summary>
    /// StartLevel and PrepLevel are empty default hooks and do nothing until a subclass overrides
    /// them.
    /// </summary>
    public virtual void StartLevel(LevelViewModel level)
    {
    }

    public virtual void PrepLevel(LevelViewModel level)
    {
    }
}
