/// <summary>
/// Requests its view model from the CrystalController resolved in GameManager.Container.
/// </summary>
public class CrystalViewViewBase : CrystalViewBase
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<CrystalController>());
	}

	public override void Bind()
	{
		base.Bind();
	}
}
