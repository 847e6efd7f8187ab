/// <summary>
/// Adds nothing to PurchasableItemViewModel.
/// </summary>
public class LikeItemViewModelBase : PurchasableItemViewModel {
    public LikeItemViewModelBase(LikeItemControllerBase controller, bool initialize = true) : base(controller, initialize) {
    }
    public LikeItemViewModelBase() : base() {
    }
}
