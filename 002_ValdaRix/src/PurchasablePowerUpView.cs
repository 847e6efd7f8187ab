/*
 * Power-up shop card whose visual prefab is the item id plus "_Shop".
 */
#pragma warning disable 649

public class PurchasablePowerUpView : PurchasablePowerUpViewViewBase
{
    protected override string VisualName { get { return PurchasableItem.ItemId + "_Shop"; } }
}
