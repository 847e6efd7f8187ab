/// <summary>
/// Purchasable item view typed to UnlockedItemViewModel, with its model requested from the resolved
/// UnlockedItemController. Bind and InitializeViewModel defer entirely to the base.
/// </summary>
public class UnlockedItemViewViewBase : PurchasableItemView
{
	public UnlockedItemViewModel UnlockedItem
	{
		get { return (UnlockedItemViewModel)ViewModelObject; }
		set { ViewModelObject = value; }
	}

	public override System.Type ViewModelType
	{
		get { return typeof(UnlockedItemViewModel); }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<UnlockedItemController>());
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
