/// <summary>
/// Abstract controller for equippable power-ups, layered on the purchasable power-up controller. It
/// creates EquippablePowerUpViewModel instances bound to itself, and Initialize runs the inherited
/// setup first, then casts and forwards to InitializeEquippablePowerUp.
/// </summary>
public abstract class EquippablePowerUpControllerBase : PurchasablePowerUpController
{
    public abstract void InitializeEquippablePowerUp(EquippablePowerUpViewModel equippablePowerUp);

    public override ViewModel CreateEmpty()
    {
        return new EquippablePowerUpViewModel(this, true);
    }

    public virtual EquippablePowerUpViewModel CreateEquippablePowerUp()
    {
        return (EquippablePowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);

        InitializeEquippablePowerUp((EquippablePowerUpViewModel)viewModel);
    }
}
