/*
 * Specializes a purchasable item for consumables in two ways. It keeps the item name unchanged
 * rather than adding a level suffix, and it prices each purchase from the consumable price scaled
 * by how many units are already held. Two parent back-references are plain fields that Write and
 * Read here leave out.
 */
using System.Collections.Generic;
using Invert.MVVM;
using Invert.Common;

public class PurchasableConsumableViewModel : PurchasableConsumableViewModelBase
{
    public PurchasableConsumableViewModel(PurchasableConsumableControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public PurchasableConsumableViewModel() : base()
    {
    }

    /// <summary>
    /// Left empty so that UpdateItemPrice does not append " Lv.N" to consumable names.
    /// </summary>
    protected override void UpdateItemName()
    {
       
    }

    protected override int CalculateUpgradePrice(ThisGameDataModel gameData)
    {
        // Amount 0 is taken to mean the amount has not been loaded yet, so it is refreshed from
        // the user's data. A genuine count of 0 therefore repeats that lookup on every call.
        if (Amount == 0)
        {
            Amount = GetUserAmount(gameData);
        }

        // The price grows linearly with the held amount. For example, with a consumable price of
        // 50 and Amount 2, the result is 50 * (2 + 1) = 150.
        return ThisObvador.Instance.CalculatedConsumablePrice(base.CalculateUpgradePrice(gameData)) * (Amount + 1);
    }
    private ShipCustomizationViewModel _ParentShipCustomization;
    private SlotViewModel _ParentSlot;
    public virtual ShipCustomizationViewModel ParentShipCustomization { get { return _ParentShipCustomization; } set { _ParentShipCustomization = value; } }
    public virtual SlotViewModel ParentSlot { get { return _ParentSlot; } set { _ParentSlot = value; } }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);

    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }


}
