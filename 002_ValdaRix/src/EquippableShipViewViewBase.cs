/// <summary>
/// Presents a purchasable ship view typed to EquippableShipViewModel. ViewModelType names that
/// type, the model comes from the container's EquippableShipController, and Bind and initialization
/// are left to the base.
/// </summary>
public class EquippableShipViewViewBase : PurchasableShipView
{
	public EquippableShipViewModel EquippableShip
	{
		get { return (EquippableShipViewModel)ViewModelObject; }
		set { ViewModelObject = value; }
	}

	public override System.Type ViewModelType
	{
		get { return typeof(EquippableShipViewModel); }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<EquippableShipController>());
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
