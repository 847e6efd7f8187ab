/// <summary>
/// Adds nothing to PurchasableConsumableViewModel.
/// </summary>
public class PurchasableTurretViewModelBase : PurchasableConsumableViewModel {
    /// <summary>
    /// Passes the controller and initialize flag unchanged to PurchasableConsumableViewModel's
    /// constructor.
    /// </summary>
    public PurchasableTurretViewModelBase(PurchasableTurretControllerBase controller, bool initialize = true) : base(controller, initialize) {
    }
    /// <summary>
    /// Parameterless form, calling the base's parameterless constructor.
    /// </summary>
    public PurchasableTurretViewModelBase() : base() {
    }
}
