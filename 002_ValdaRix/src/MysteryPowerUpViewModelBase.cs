/// <summary>
/// Mystery power-up base: it holds the random power-up it stands in for.
/// </summary>
public class MysteryPowerUpViewModelBase : PowerUpViewModel
{
    public P<PowerUpViewModel> _RandomPowerUpProperty;

    public MysteryPowerUpViewModelBase(MysteryPowerUpControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public MysteryPowerUpViewModelBase()
    {
    }

    public override void Bind()
    {
        base.Bind();
        _RandomPowerUpProperty = new P<PowerUpViewModel>(this, "RandomPowerUp");
    }
}
