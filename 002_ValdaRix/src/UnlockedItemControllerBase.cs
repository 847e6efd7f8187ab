/*
 * Specializes the purchasable item controller for unlocked items. It injects GameRootController
 * and creates UnlockedItemViewModel. In Initialize it runs the item base setup before the abstract
 * InitializeUnlockedItem.
 */
using UnityEngine;

public abstract class UnlockedItemControllerBase : PurchasableItemController
{
#region Injections

    [Inject]
    public GameRootController GameRootController { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new UnlockedItemViewModel( this, true );
    }

    public virtual UnlockedItemViewModel CreateUnlockedItem()
    {
        // The cast throws if Create returns another type.
        return ( UnlockedItemViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        base.Initialize( viewModel );

        InitializeUnlockedItem  ( ( UnlockedItemViewModel )viewModel );
    }

    public abstract void InitializeUnlockedItem    ( UnlockedItemViewModel unlockedItem );
}
