/// <summary>
/// Pause-menu view using the fixed identifier "GameRoot" and a model from the resolved
/// GameRootController.
/// </summary>
public class GameWonViewViewBase : PauseMenuView
{
	public override string DefaultIdentifier
	{
		get { return "GameRoot"; }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<GameRootController>());
	}

	public override void Bind()
	{
		base.Bind();
	}
}
