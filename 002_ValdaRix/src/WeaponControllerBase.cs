/*
 * Abstract controller for weapons. It creates WeaponViewModel instances and routes initialization
 * to the abstract InitializeWeapon, which each concrete controller supplies. It also offers empty
 * virtual weapon commands for subclasses to override. Root view models and the controllers it
 * works with arrive through [Inject] properties, so they are null until the container injects this
 * instance.
 */
using Invert.IOC;
using Invert.MVC;
using UnityEngine;
using Ludiq;

public abstract class WeaponControllerBase : Controller
{
    protected WeaponControllerBase()
    {
    }

    /// <summary>
    /// Named injections select a registration by the given key; the unnamed ones further down
    /// resolve by type alone.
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

    [Inject]
    public PurchasableWeaponController PurchasableWeaponController { get; set; }

    [Inject]
    public ShipController ShipController { get; set; }

    [Inject]
    public ShotController ShotController { get; set; }

    public override ViewModel CreateEmpty()
    {
        // Builds a WeaponViewModel with this controller as its owner; CreateWeapon casts the
        // inherited Create result to this type.
        return new WeaponViewModel(this, true);
    }

    public virtual WeaponViewModel CreateWeapon()
    {

        return (WeaponViewModel) Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        // The cast throws for any view model that is not a WeaponViewModel or a subclass of it.
        InitializeWeapon((WeaponViewModel)viewModel);
    }

    /// <summary>
    /// Every concrete weapon controller must implement this method to set up a newly created
    /// weapon.
    /// </summary>
    public abstract void InitializeWeapon(WeaponViewModel weapon);

    /// <summary>
    /// The command methods from here on do nothing in this class; a subclass overrides only those
    /// it handles.
    /// </summary>
    public virtual void Release(WeaponViewModel weapon)
    {
    }

    public virtual void Charge(WeaponViewModel weapon)
    {
    }

    public virtual void Cooldown(WeaponViewModel weapon)
    {
    }

    public virtual void Fire(WeaponViewModel weapon)
    {
    }

    public virtual void AbortCharge(WeaponViewModel weapon)
    {
    }

    public virtual void FullyCharge(WeaponViewModel weapon)
    {
    }

    public virtual void GetReady(WeaponViewModel weapon)
    {
    }
}
