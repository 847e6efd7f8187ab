/*
 * Holds a ship's stats, its weapon and its slot list as observable values, and links child view
 * models back to the ship. The scalar stats are always written and read by key. The weapon and the
 * slots travel only when the stream asks for deep serialization. Assigning Weapon, or adding slots
 * so that SlotsCollectionChanged runs, sets the child's ParentShip to this ship. The three other
 * parent references are plain fields that nothing here fills or serializes.
 */
using System.Collections.Generic;
using System.Linq;

using Drasaren;

public class ShipViewModel : ShipViewModelBase
{
	/// <summary>
	/// This public field sits outside the observable property set: it is not written, read or
	/// listed by FillProperties.
	/// </summary>
	public ShipModel ShipModel;
	
	private PurchasableShipViewModel _ParentPurchasableShip;
	private ShipCustomizationViewModel _ParentShipCustomization;
	private TargeterViewModel _ParentTargeter;

	public ShipViewModel( ShipControllerBase controller, bool initialize = true ) : base( controller, initialize )
	{
	}
	
	public ShipViewModel()
	{
	}
	
	public virtual P<float> AccelerationProperty { get { return this._AccelerationProperty; } }
	public virtual float Acceleration
	{
		get { return this._AccelerationProperty.Value; }
		set { this._AccelerationProperty.Value = value; }
	}
	
	public virtual P<float> TopSpeedProperty { get { return this._TopSpeedProperty; } }
	public virtual float TopSpeed
	{
		get { return this._TopSpeedProperty.Value; }
		set { this._TopSpeedProperty.Value = value; }
	}
	
	public virtual P<float> DefenceProperty { get { return this._DefenceProperty; } }
	public virtual float Defence
	{
		get { return this._DefenceProperty.Value; }
		set { this._DefenceProperty.Value = value; }
	}
	
	public virtual P<float> ShieldChargeAmountProperty { get { return this._ShieldChargeAmountProperty; } }
	public virtual float ShieldChargeAmount
	{
		get { return this._ShieldChargeAmountProperty.Value; }
		set { this._ShieldChargeAmountProperty.Value = value; }
	}
	
	public virtual P<bool> IsShieldRechargeProperty { get { return this._IsShieldRechargeProperty; } }
	public virtual bool IsShieldRecharge
	{
		get { return this._IsShieldRechargeProperty.Value; }
		set { this._IsShieldRechargeProperty.Value = value; }
	}
	
	public virtual P<float> HealthProperty { get { return this._HealthProperty; } }
	public virtual float Health
	{
		get { return this._HealthProperty.Value; }
		set { this._HealthProperty.Value = value; }
	}
	
	public virtual P<float> MaxHealthProperty { get { return this._MaxHealthProperty; } }
	public virtual float MaxHealth
	{
		get { return this._MaxHealthProperty.Value; }
		set { this._MaxHealthProperty.Value = value; }
	}
	
	public virtual P<WeaponViewModel> WeaponProperty { get { return this._WeaponProperty; } }
	public virtual WeaponViewModel Weapon
	{
		get { return this._WeaponProperty.Value; }
		// Only a non-null weapon gets its ParentShip set. Assigning null clears the property and
		// leaves the previous weapon's ParentShip as it was.
		set
		{ 
			this._WeaponProperty.Value = value;
			if( value != null )
				value.ParentShip = this;
		}
	}
	
	/// <summary>
	/// Returns the collection itself, so callers add and remove in place. There is no setter.
	/// </summary>
	public virtual ModelCollection< SlotViewModel > Slots { get { return this._SlotsProperty; } }

	public virtual PurchasableShipViewModel ParentPurchasableShip
	{
		get { return this._ParentPurchasableShip; }
		set { this._ParentPurchasableShip = value; }
	}
	
	public virtual ShipCustomizationViewModel ParentShipCustomization
	{
		get { return this._ParentShipCustomization; }
		set { this._ParentShipCustomization = value; }
	}
	
	public virtual TargeterViewModel ParentTargeter
	{
		get { return this._ParentTargeter; }
		set { this._ParentTargeter = value; }
	}
	
	/// <summary>
	/// No commands are wired, and FillCommands adds nothing beyond the base list.
	/// </summary>
	protected override void WireCommands( Controller controller )
	{
	}

	public override void Write( ISerializerStream stream )
	{
		base.Write( stream );
        
        // Each key string must match the one Read uses. A value written under one name and read
        // under another is lost.
        stream.SerializeFloat( "Acceleration", Acceleration );
        stream.SerializeFloat( "TopSpeed", TopSpeed );
        stream.SerializeFloat( "Defence", Defence );
        stream.SerializeFloat( "ShieldChargeAmount", ShieldChargeAmount );
        stream.SerializeBool( "IsShieldRecharge", IsShieldRecharge );
        stream.SerializeFloat( "Health", Health );
        stream.SerializeFloat( "MaxHealth", MaxHealth );
        
		// Without DeepSerialize the weapon and slots are not written at all, and Read then leaves
		// the current ones untouched.
		if( stream.DeepSerialize )
			stream.SerializeObject( "Weapon", Weapon );
		
		if( stream.DeepSerialize )
			stream.SerializeArray< SlotViewModel >( "Slots", Slots );
    }
	
	public override void Read( ISerializerStream stream )
	{
		base.Read( stream );
		
        Acceleration = stream.DeserializeFloat( "Acceleration" );
        TopSpeed = stream.DeserializeFloat( "TopSpeed" );
        Defence = stream.DeserializeFloat( "Defence" );
        ShieldChargeAmount = stream.DeserializeFloat( "ShieldChargeAmount" );
        IsShieldRecharge = stream.DeserializeBool( "IsShieldRecharge" );
        Health = stream.DeserializeFloat( "Health" );
        MaxHealth = stream.DeserializeFloat( "MaxHealth" );
        
		// Assigning through the Weapon setter means a freshly read weapon gets ParentShip set to
		// this ship.
		if( stream.DeepSerialize )
			Weapon = stream.DeserializeObject< WeaponViewModel >( "Weapon" );
		
		if( stream.DeepSerialize )
		{
			// Clearing before AddRange makes Read replace the list rather than append to it, so
			// reading twice does not duplicate slots.
			Slots.Clear();
			Slots.AddRange( stream.DeserializeObjectArray< SlotViewModel >( "Slots" ) );
		}
	}

	public override void Unbind()
	{
		base.Unbind();
		
		// Detaches the handler that links new slots to this ship. Slots added after Unbind keep
		// whatever ParentShip they had.
		this._SlotsProperty.CollectionChanged -= ( SlotsCollectionChanged );
	}

    protected override void FillProperties( List< ViewModelPropertyInfo > list )
    {
		base.FillProperties( list );
		
		// The flags follow the property kind: plain stats pass four false values, Weapon sets the
		// first flag, and the Slots collection sets the first two.
		list.Add( new ViewModelPropertyInfo( this._AccelerationProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._TopSpeedProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._DefenceProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._ShieldChargeAmountProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._IsShieldRechargeProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._HealthProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._MaxHealthProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._WeaponProperty, true, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._SlotsProperty, true, true, false, false ) ) ;
    }
    
    protected override void FillCommands( List< ViewModelCommandInfo > list )
    {
		base.FillCommands( list );
    }

    protected override void SlotsCollectionChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs args )
    {
		// Remove and Reset notifications carry no NewItems, so only additions reach the loop.
		// Removed slots keep ParentShip pointing here.
		if (args.NewItems == null) return;
		// OfType skips anything that is not a SlotViewModel, including null entries.
		foreach( var model in args.NewItems.OfType< SlotViewModel >() )
		{
			model.ParentShip = this;
		}
    }
}
