/// <summary>
/// Adds nothing to its base: LevelController credits the crystal when Collect runs.
/// </summary>
public class CrystalController : CrystalControllerBase
{
    public override void InitializeCrystal(CrystalViewModel crystal)
    {
    }
}
