/// <summary>
/// Obtains its view model through the SocialInteractionsController resolved from
/// GameManager.Container.
/// </summary>
public class BaseShareViewViewBase : SocialInteractionsViewBase
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<SocialInteractionsController>());
	}

	public override void Bind()
	{
		base.Bind();
	}
}
