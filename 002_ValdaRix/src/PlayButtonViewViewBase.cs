/// <summary>
/// Main-menu root view whose model comes from the resolved MainMenuRootController.
/// </summary>
public class PlayButtonViewViewBase : MainMenuRootViewBase
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<MainMenuRootController>());
	}

	public override void Bind()
	{
		base.Bind();
	}
}
