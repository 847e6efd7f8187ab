/// <summary>
/// Gives each shield it initializes a starting capacity of 50.
/// </summary>
public class ShieldController : ShieldControllerBase
{
    public ShieldController()
        : base()
    {
    }

    public override void InitializeShield(ShieldViewModel shield)
    {
        shield.Capacity = 50f;
    }
}
