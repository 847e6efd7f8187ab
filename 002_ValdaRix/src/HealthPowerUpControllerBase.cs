/// <summary>
/// Health power-up controller base; power-up initialization runs before the health step.
/// </summary>
public abstract class HealthPowerUpControllerBase : PowerUpController
{
    public override ViewModel CreateEmpty()
    {
        return new HealthPowerUpViewModel(this, true);
    }

    public virtual HealthPowerUpViewModel CreateHealthPowerUp()
    {
        return (HealthPowerUpViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeHealthPowerUp((HealthPowerUpViewModel)viewModel);
    }

    public abstract void InitializeHealthPowerUp(HealthPowerUpViewModel healthPowerUp);
}
