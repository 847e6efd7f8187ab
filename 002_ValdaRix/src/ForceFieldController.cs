/// <summary>
/// Force field power-up controller that adds nothing beyond its base; initialization is empty.
/// </summary>
public class ForceFieldPowerUpController : ForceFieldPowerUpControllerBase
{
    public ForceFieldPowerUpController()
        : base()
    {
    }

    public override void InitializeForceFieldPowerUp(ForceFieldPowerUpViewModel forceField)
    {
        // empty
    }
}
