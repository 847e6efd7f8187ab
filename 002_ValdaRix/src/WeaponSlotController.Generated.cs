using UnityEngine.Assertions;
using uFrame.MVVM;

// Base class for WeaponSlotController
// Do not make tweaks to this file, it is automatically regenerated
public abstract class WeaponSlotControllerBase : Controller {
    /// <summary>
    /// Not a signal, called when the controller is initialized with a specific WeaponSlot
    /// </summary>
    public abstract void InitializeWeaponSlot(WeaponSlotViewModel weaponSlot);

    /// <summary>
    /// A repository injection that will provide the GameRoot
    /// </summary>
    [Inject("GameRoot")]
    public GameRootViewModel GameRoot { get; set; }

    /// <summary>
    /// A repository injection that will provide the ShopRoot
    /// </summary>
    [Inject("ShopRoot")]
    public ShopRootViewModel ShopRoot { get; set; }

    /// <summary>
    /// A repository injection that will provide the MainMenuRoot
    /// </summary>
    [Inject("MainMenuRoot")]
    public MainMenuRootViewModel MainMenuRoot { get; set; }

    /// <summary>
    /// A repository injection that will provide the FacebookRoot
    /// </summary>
    [Inject("FacebookRoot")]
    public FacebookRootViewModel FacebookRoot { get; set; }

    /// <summary>
    /// A repository injection that will provide the SocialPlatformRoot
    /// </summary>
    [Inject("SocialPlatformRoot")]
    public SocialPlatformRootViewModel SocialPlatformRoot { get; set; }

    /// <summary>
    /// A repository injection that will provide the LevelsRoot
    /// </summary>
    [Inject("LevelsRoot")]
    public LevelsRootViewModel LevelsRoot { get; set; }

    /// <summary>
    /// Sibling controllers are injected by type; the root view models above are injected by
    /// repository name.
    /// </summary>
    [Inject]
    public ShipCustomizationController ShipCustomizationController { get; set; }

    [Inject]
    public ShipController ShipController { get; set; }

    [Inject]
    public WeaponController WeaponController { get; set; }

    /// <summary>
    /// Creates an empty WeaponSlotViewModel, not added to the Repository but still has an Id
    /// </summary>
    public override ViewModel CreateEmpty() {
        return new WeaponSlotViewModel(this);
    }

    /// <summary>
    /// Creates an empty, initialized then adds it to the Repository
    /// </summary>
    public virtual WeaponSlotViewModel CreateWeaponSlot() {
        return (WeaponSlotViewModel)Create();
    }

    /// <summary>
    /// Unlike the power-up controllers, this does not call base.Initialize; only the slot hook
    /// runs.
    /// </summary>
    public override void Initialize(ViewModel viewModel) {
        InitializeWeaponSlot((WeaponSlotViewModel)viewModel);
    }

    /// <summary>
    /// Both command handlers do nothing by default; the partial controller overrides Buy.
    /// </summary>
    public virtual void Select(WeaponSlotViewModel weaponSlot) { }

    public virtual void Buy(WeaponSlotViewModel weaponSlot) { }

}
