/// <summary>
/// Menu item view under the fixed identifier "MainMenuRoot", modelled by the resolved
/// MainMenuRootController.
/// </summary>
public class PlayersViewViewBase : MenuItemView
{
	public override string DefaultIdentifier
	{
		get { return "MainMenuRoot"; }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<MainMenuRootController>());
	}

	public override void Bind()
	{
		base.Bind();
	}
}
