using UnityEngine;

/// <summary>
/// Adds no behaviour beyond its base.
/// </summary>
public class UnlockedItemController : UnlockedItemControllerBase {

	public override void InitializeUnlockedItem(UnlockedItemViewModel unlockedItem)
    {
		//This code will execute only once when the view model was constructed and will never run again
	}
}
