/*
 * Base controller for consumable shop items. It creates PurchasableConsumableViewModel instances
 * and initializes each one in order: the inherited purchasable item steps through base.Initialize
 * first, then the abstract InitializePurchasableConsumable.
 */
using UnityEngine;

public abstract class PurchasableConsumableControllerBase : PurchasableItemController
{
    public abstract void InitializePurchasableConsumable(PurchasableConsumableViewModel purchasableConsumable);

    protected PurchasableConsumableControllerBase()
    {
    }

    /// <summary>
    /// Injected controllers stay null until the container's injection pass sets them, so the
    /// constructor must not use them.
    /// </summary>
    [Inject]
    public ShipCustomizationController ShipCustomizationController { get; set; }

    [Inject]
    public SlotController SlotController { get; set; }

    public override ViewModel CreateEmpty()
    {
        return new PurchasableConsumableViewModel(this, true);
    }

    public virtual PurchasableConsumableViewModel CreatePurchasableConsumable()
    {
        return (PurchasableConsumableViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializePurchasableConsumable((PurchasableConsumableViewModel)viewModel);
    }
}
