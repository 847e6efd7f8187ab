using UnityEngine;
using Invert.Core;

/// <summary>
/// Adds no behaviour beyond its base apart from the Select override.
/// </summary>
public class WatchVideoItemController : WatchVideoItemControllerBase {

	public override void InitializeWatchVideoItem(WatchVideoItemViewModel watchVideoItem)
    {
		//This code will execute only once when the view model was constructed and will never run again
	}

    /// <summary>
    /// Overrides Select without calling the base, so selecting this item does nothing.
    /// </summary>
    public override void Select(PurchasableItemViewModel purchasableItem)
    {

    }
}
