/// <summary>
/// Raises the affected ship's acceleration by half while this power-up is active and restores the
/// model value on reset, reading the ship model by name each time.
/// </summary>
public class SpeedUpController : SpeedUpControllerBase
{
    public SpeedUpController()
        : base()
    {
    }

    public override void InitializeSpeedUp(SpeedUpViewModel speedUp)
    {
        // empty
    }
    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTergeter)
    {
        base.Activate(powerUp, affectedTergeter);

        var shipModel = ThisObvador.Instance.GetShipByName(affectedTergeter.Ship.ShipModel.ShipName, true);
        // A model acceleration of 10 gives 15, whatever the current value is.
        affectedTergeter.Ship.Acceleration = shipModel.Acceleration*1.5f;
    }

    protected override void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
        base.ResetAffectedTargeter(powerUp);
        // Writing the model value also undoes any slow-down applied meanwhile.
        var shipModel = ThisObvador.Instance.GetShipByName(powerUp.AffectedTargeter.Ship.ShipModel.ShipName, true);
        powerUp.AffectedTargeter.Ship.Acceleration = shipModel.Acceleration;
    }
}
