/// <summary>
/// Presents a purchasable ship view whose view model is a CustomizableShipViewModel, requested from
/// the CustomizableShipController resolved in GameManager.Container. Bind and InitializeViewModel
/// add nothing to the base.
/// </summary>
public class CustomizableShipViewViewBase : PurchasableShipView
{
	public CustomizableShipViewModel CustomizableShip
	{
		get { return (CustomizableShipViewModel)ViewModelObject; }
		set { ViewModelObject = value; }
	}

	public override System.Type ViewModelType
	{
		get { return typeof(CustomizableShipViewModel); }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<CustomizableShipController>());
	}

	public override void Bind()
	{
		base.Bind();
	}

	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel(viewModel);
	}
}
