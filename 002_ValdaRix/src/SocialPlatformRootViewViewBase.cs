/// <summary>
/// Social platform root view with no bindings of its own.
/// </summary>
public class SocialPlatformRootViewViewBase : SocialPlatformRootViewBase
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<SocialPlatformRootController>());
	}

	public override void Bind()
	{
		base.Bind();
	}
}
