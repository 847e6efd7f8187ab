/// <summary>
/// Adds nothing to PurchasableItemViewModel; power-ups and turrets are consumables built on it.
/// </summary>
public class PurchasableConsumableViewModelBase : PurchasableItemViewModel {
    public PurchasableConsumableViewModelBase(PurchasableConsumableControllerBase controller, bool initialize = true) : base(controller, initialize) {
    }
    public PurchasableConsumableViewModelBase() : base() {
    }
}
