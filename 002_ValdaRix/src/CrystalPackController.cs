/// <summary>
/// Adds nothing: the crystal pack initialization hook is left empty.
/// </summary>
public class CrystalPackController : CrystalPackControllerBase {

	public override void InitializeCrystalPack(CrystalPackViewModel crystalPack)
    {
	}
}
