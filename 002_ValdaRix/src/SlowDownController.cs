/// <summary>
/// Halves the affected ship's acceleration while this power-up is active and restores the model
/// value on reset. Both read the ship model by name, so the result never depends on the current
/// acceleration.
/// </summary>
public class SlowDownController : SlowDownControllerBase
{
    public SlowDownController()
        : base()
    {
    }

    public override void InitializeSlowDown(SlowDownViewModel slowDown)
    {
        // empty
    }
    public override void Activate(PowerUpViewModel powerUp, TargeterViewModel affectedTergeter)
    {
        base.Activate(powerUp, affectedTergeter);

        var shipModel = ThisObvador.Instance.GetShipByName(affectedTergeter.Ship.ShipModel.ShipName, true);
        // A model acceleration of 10 gives 5, even if another effect already changed it.
        affectedTergeter.Ship.Acceleration = shipModel.Acceleration*0.5f;
    }

    protected override void ResetAffectedTargeter(PowerUpViewModel powerUp)
    {
        base.ResetAffectedTargeter(powerUp);

        var shipModel = ThisObvador.Instance.GetShipByName(powerUp.AffectedTargeter.Ship.ShipModel.ShipName, true);
        powerUp.AffectedTargeter.Ship.Acceleration = shipModel.Acceleration;
    }
}
