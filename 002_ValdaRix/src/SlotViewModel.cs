/*
 * Describes one ship slot: its availability, a bound JoystickButton, a consumable known both by ID
 * string and by view model, and a price. It also has Select, Buy and AddConsumable commands
 * forwarded to the controller. Assigning Consumable sets that consumable's ParentSlot to this
 * slot. ParentShip is set from outside, by ShipViewModel when the slot is added to a ship's Slots
 * collection. Only the Consumable object depends on deep serialization; every other value is
 * written and read on every pass.
 */
using System.Collections.Generic;
using System.Linq;

using Drasaren;

public class SlotViewModel : SlotViewModelBase
{
	private ShipCustomizationViewModel _ParentShipCustomization;
	private ShipViewModel _ParentShip;

	public SlotViewModel( SlotControllerBase controller, bool initialize = true ) : base( controller, initialize )
	{
	}
	
	public SlotViewModel()
	{
	}
	
	public virtual P<bool> IsAvailableProperty { get { return this._IsAvailableProperty; } }
	public virtual bool IsAvailable
	{
		get { return this._IsAvailableProperty.Value; }
		set { this._IsAvailableProperty.Value = value; }
	}
	
	public virtual P<JoystickButton> ButtonProperty { get { return this._ButtonProperty; } }
	public virtual JoystickButton Button
	{
		get { return this._ButtonProperty.Value; }
		set { this._ButtonProperty.Value = value; }
	}
	
	public virtual P<string> ConsumableItemIDProperty { get { return this._ConsumableItemIDProperty; } }
	public virtual string ConsumableItemID
	{
		get { return this._ConsumableItemIDProperty.Value; }
		set { this._ConsumableItemIDProperty.Value = value; }
	}
	
	public virtual P<PurchasableConsumableViewModel> ConsumableProperty { get { return this._ConsumableProperty; } }
	public virtual PurchasableConsumableViewModel Consumable
	{
		get { return this._ConsumableProperty.Value; }
		// A null assignment clears the slot's consumable but does not touch the ParentSlot of the
		// one it replaced.
		set
		{ 
			this._ConsumableProperty.Value = value;
			if( value != null )
				value.ParentSlot = this;
		}
	}
	
	public virtual P<int> PriceProperty { get { return this._PriceProperty; } }
	public virtual int Price
	{
		get { return this._PriceProperty.Value; }
		set { this._PriceProperty.Value = value; }
	}

	public virtual CommandWithSender< SlotViewModel > Select
	{
		get { return this._Select; }
		set { this._Select = value; }
	}

	public virtual CommandWithSender< SlotViewModel > Buy
	{
		get { return this._Buy; }
		set { this._Buy = value; }
	}

	public virtual CommandWithSender< SlotViewModel > AddConsumable
	{
		get { return this._AddConsumable; }
		set { this._AddConsumable = value; }
	}

	public virtual ShipCustomizationViewModel ParentShipCustomization
	{
		get { return this._ParentShipCustomization; }
		set { this._ParentShipCustomization = value; }
	}
	
	public virtual ShipViewModel ParentShip
	{
		get { return this._ParentShip; }
		set { this._ParentShip = value; }
	}
	
	protected override void WireCommands( Controller controller )
	{
		// Needs a SlotControllerBase. With another controller type the cast gives null, and wiring
		// the three commands fails.
		SlotControllerBase concrete = controller as SlotControllerBase;
        Select = new CommandWithSender< SlotViewModel >( this, concrete.Select );
        Buy = new CommandWithSender< SlotViewModel >( this, concrete.Buy );
        AddConsumable = new CommandWithSender< SlotViewModel >( this, concrete.AddConsumable );
	}

	public override void Write( ISerializerStream stream )
	{
		base.Write( stream );
		
        stream.SerializeBool( "IsAvailable", IsAvailable );
        // The button is stored as the enum's int value and cast back in Read without a range
        // check.
        stream.SerializeInt( "Button", (int)Button );
        stream.SerializeString( "ConsumableItemID", ConsumableItemID );
        
		// Price is written after this branch and read after the matching one, so it is present
		// whether or not the stream is deep.
		if( stream.DeepSerialize )
			stream.SerializeObject( "Consumable", Consumable );
		
        stream.SerializeInt( "Price", Price );
    }
	
	public override void Read( ISerializerStream stream )
	{
		base.Read( stream );
		
        IsAvailable = stream.DeserializeBool( "IsAvailable" );
        Button = (JoystickButton)stream.DeserializeInt( "Button" );
        ConsumableItemID = stream.DeserializeString( "ConsumableItemID" );
        
		// Reading through the setter links the new consumable back to this slot via ParentSlot.
		if( stream.DeepSerialize )
			Consumable = stream.DeserializeObject< PurchasableConsumableViewModel >( "Consumable" );
		
        Price = stream.DeserializeInt( "Price" );
	}

	public override void Unbind()
	{
		base.Unbind();
	}

    protected override void FillProperties( List< ViewModelPropertyInfo > list )
    {
		base.FillProperties( list );
		
		list.Add( new ViewModelPropertyInfo( this._IsAvailableProperty, false, false, false, false ) ) ;
		// Button is the enum property and the only one here with the third flag set. Consumable, a
		// view model reference, sets the first flag.
		list.Add( new ViewModelPropertyInfo( this._ButtonProperty, false, false, true, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._ConsumableItemIDProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._ConsumableProperty, true, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._PriceProperty, false, false, false, false ) ) ;
    }
    
    protected override void FillCommands( List< ViewModelCommandInfo > list )
    {
		base.FillCommands( list );
		
		list.Add( new ViewModelCommandInfo( "Select", Select ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "Buy", Buy ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "AddConsumable", AddConsumable ) { ParameterType = typeof( void ) } );
    }
}
