/// <summary>
/// Currency pack shown in the shop; ShopRootController fills the three values from the store's
/// currency packs.
/// </summary>
public class CrystalPackViewModel : CrystalPackViewModelBase
{
    public CrystalPackViewModel(CrystalPackControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public virtual string Popularity
    {
        get { return _PopularityProperty.Value; }
        set { _PopularityProperty.Value = value; }
    }

    public virtual int CurrencyAmount
    {
        get { return _CurrencyAmountProperty.Value; }
        set { _CurrencyAmountProperty.Value = value; }
    }

    public virtual int PercentFree
    {
        get { return _PercentFreeProperty.Value; }
        set { _PercentFreeProperty.Value = value; }
    }
}
