/// <summary>
/// Base for power-ups whose capacity is used up by hits rather than by time: the view calls
/// UsePowerUp with the amount absorbed, and PowerUpController deactivates it at zero.
/// </summary>
public abstract class AmountLimitedPowerUpController : AmountLimitedPowerUpControllerBase
{
    public override void InitializeAmountLimitedPowerUp(AmountLimitedPowerUpViewModel amountLimitedPowerUp)
    {
    }
}
