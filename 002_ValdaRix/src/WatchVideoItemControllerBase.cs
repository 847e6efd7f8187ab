/*
 * Base controller for WatchVideoItemViewModel. It builds that view model type, and on
 * initialization it runs the inherited purchasable item setup through base.Initialize before the
 * abstract InitializeWatchVideoItem.
 */
using UnityEngine;

public abstract class WatchVideoItemControllerBase : PurchasableItemController
{
    public abstract void InitializeWatchVideoItem(WatchVideoItemViewModel watchVideoItem);

    protected WatchVideoItemControllerBase()
    {
    }

    public override ViewModel CreateEmpty()
    {
        return new WatchVideoItemViewModel(this, true);
    }

    public virtual WatchVideoItemViewModel CreateWatchVideoItem()
    {
        return (WatchVideoItemViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeWatchVideoItem((WatchVideoItemViewModel)viewModel);
    }
}
