/*
 * Holds a ship's bound state: movement values, defence and shield values, current and maximum
 * health, the equipped weapon and a collection of slots. Bind creates each property after
 * base.Bind, so they are null until it runs. It also hooks changes to the slot collection to a
 * virtual handler, so a subclass can react to slot changes by overriding that handler.
 */
using UnityEngine;
using Invert.Data;
using Invert.uFrame;
using Invert.uFrame.MVVM;
[DiagramInfoAttribute("uFrameObvador")]
public class ShipViewModelBase : ViewModel
{
    public P<float> _AccelerationProperty;
    public P<float> _TopSpeedProperty;
    public P<float> _DefenceProperty;
    public P<float> _ShieldChargeAmountProperty;
    public P<bool> _IsShieldRechargeProperty;
    public P<float> _HealthProperty;
    public P<float> _MaxHealthProperty;
    public P<WeaponViewModel> _WeaponProperty;
    public ModelCollection<SlotViewModel> _SlotsProperty;
    public ShipViewModelBase(ShipControllerBase controller, bool initialize = true) : 
            base(controller, initialize) {
    }
    public ShipViewModelBase() {
    }
    public override void Bind() {
        base.Bind();
        this._AccelerationProperty = new P<float>(this, "Acceleration");
        this._TopSpeedProperty = new P<float>(this, "TopSpeed");
        this._DefenceProperty = new P<float>(this, "Defence");
        this._ShieldChargeAmountProperty = new P<float>(this, "ShieldChargeAmount");
        this._IsShieldRechargeProperty = new P<bool>(this, "IsShieldRecharge");
        this._HealthProperty = new P<float>(this, "Health");
        this._MaxHealthProperty = new P<float>(this, "MaxHealth");
        this._WeaponProperty = new P<WeaponViewModel>(this, "Weapon");
        this._SlotsProperty = new ModelCollection<SlotViewModel>(this, "Slots");
        // Subscribing needs the collection created on the line above, and each Bind builds a new
        // collection, so the handler is attached to that new instance.
        this._SlotsProperty.CollectionChanged += SlotsCollectionChanged;
    }
    #region ShipViewModel Collection and Virtual Methods
    /// <summary>
    /// Empty here, so slot changes have no effect unless a subclass overrides this.
    /// </summary>
    protected virtual void SlotsCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs args) {
    }
    #endregion

    #region ShipViewModel Commands
    #endregion

}
