/// <summary>
/// Abstract controller for equippable ships on top of the purchasable ship controller. New view
/// models are EquippableShipViewModel instances bound to it, and Initialize runs the inherited
/// setup before casting and calling InitializeEquippableShip.
/// </summary>
public abstract class EquippableShipControllerBase : PurchasableShipController
{
    public abstract void InitializeEquippableShip(EquippableShipViewModel equippableShip);

    public override ViewModel CreateEmpty()
    {
        return new EquippableShipViewModel(this, true);
    }

    public virtual EquippableShipViewModel CreateEquippableShip()
    {
        return (EquippableShipViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);

        InitializeEquippableShip((EquippableShipViewModel)viewModel);		
    }
}
