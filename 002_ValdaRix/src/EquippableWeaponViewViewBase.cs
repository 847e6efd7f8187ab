/// <summary>
/// Presents a purchasable weapon view typed to EquippableWeaponViewModel, obtaining its model from
/// the resolved EquippableWeaponController.
/// </summary>
public class EquippableWeaponViewViewBase : PurchasableWeaponView
{
	public EquippableWeaponViewModel EquippableWeapon
	{
		// The explicit cast throws if ViewModelObject holds another model type; a null model reads
		// as null.
		get { return (EquippableWeaponViewModel)ViewModelObject; }
		set { ViewModelObject = value; }
	}

	public override System.Type ViewModelType
	{
		get { return typeof(EquippableWeaponViewModel); }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<EquippableWeaponController>());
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
