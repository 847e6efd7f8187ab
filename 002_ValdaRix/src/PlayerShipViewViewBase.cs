/// <summary>
/// Customizable ship view obtaining its model from the resolved CustomizableShipController.
/// </summary>
public class PlayerShipViewViewBase : CustomizableShipView
{
	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<CustomizableShipController>());
	}

	public override void Bind()
	{
		base.Bind();
	}
}
