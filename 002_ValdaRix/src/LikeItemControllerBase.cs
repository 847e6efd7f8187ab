/*
 * Base controller for LikeItemViewModel. It creates that view model type, and on initialization it
 * runs the inherited purchasable item setup through base.Initialize before the abstract
 * InitializeLikeItem.
 */
using UnityEngine;

public abstract class LikeItemControllerBase : PurchasableItemController
{
    public abstract void InitializeLikeItem(LikeItemViewModel likeItem);

    protected LikeItemControllerBase()
    {
    }

    public override ViewModel CreateEmpty()
    {
        return new LikeItemViewModel(this, true);
    }

    public virtual LikeItemViewModel CreateLikeItem()
    {
        return (LikeItemViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeLikeItem((LikeItemViewModel)viewModel);
    }
}
