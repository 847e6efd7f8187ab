/*
 * Holds one slot's bound state: whether it is available, the joystick button tied to it, a
 * consumable item ID string kept next to the consumable view model itself, and an integer price.
 * Bind creates these after base.Bind, so they are null until it runs. The Select, Buy and
 * AddConsumable commands take only the slot as their sender.
 */
using UnityEngine;
using Invert.Data;
using Invert.uFrame;
using Invert.uFrame.MVVM;
[DiagramInfoAttribute("uFrameObvador")]
public class SlotViewModelBase : ViewModel
{
    public P<bool> _IsAvailableProperty;
    public P<JoystickButton> _ButtonProperty;
    public P<string> _ConsumableItemIDProperty;
    public P<PurchasableConsumableViewModel> _ConsumableProperty;
    public P<int> _PriceProperty;
    protected CommandWithSender<SlotViewModel> _Select;
    protected CommandWithSender<SlotViewModel> _Buy;
    protected CommandWithSender<SlotViewModel> _AddConsumable;
    public SlotViewModelBase(SlotControllerBase controller, bool initialize = true) : 
            base(controller, initialize) {
    }
    public SlotViewModelBase() {
    }
    public override void Bind() {
        base.Bind();
        this._IsAvailableProperty = new P<bool>(this, "IsAvailable");
        this._ButtonProperty = new P<JoystickButton>(this, "Button");
        this._ConsumableItemIDProperty = new P<string>(this, "ConsumableItemID");
        this._ConsumableProperty = new P<PurchasableConsumableViewModel>(this, "Consumable");
        this._PriceProperty = new P<int>(this, "Price");
    }
    #region SlotViewModel Collection and Virtual Methods
    #endregion

    #region SlotViewModel Commands
    #endregion

}
