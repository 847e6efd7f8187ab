/*
 * Models the shop's top-level state: a skip flag, the current ShopStage and four catalogues of
 * purchasable items, plus three commands routed to the controller. WireCommands binds each command
 * to a controller method with this view model as sender. FillCommands lists the same commands with
 * their argument types. The two scalars are always serialized, while each catalogue is written and
 * replaced only under deep serialization. One collection-change handler per catalogue points newly
 * added items' ParentShopRoot at this root, and Unbind detaches all four.
 */
using System.Collections.Generic;
using System.Linq;

using Drasaren;

public class ShopRootViewModel : ShopRootViewModelBase
{
	public ShopRootViewModel( ShopRootControllerBase controller, bool initialize = true ) : base( controller, initialize )
	{
	}
	
	public ShopRootViewModel()
	{
	}
	
	public virtual P<bool> SkipMarketShopProperty { get { return this._SkipMarketShopProperty; } }
	public virtual bool SkipMarketShop
	{
		get { return this._SkipMarketShopProperty.Value; }
		set { this._SkipMarketShopProperty.Value = value; }
	}
	
	public virtual P<ShopStage> ShopStageProperty { get { return this._ShopStageProperty; } }
	public virtual ShopStage ShopStage
	{
		get { return this._ShopStageProperty.Value; }
		set { this._ShopStageProperty.Value = value; }
	}
	
	/// <summary>
	/// The catalogue getters return the collections themselves with no setters. The weapons
	/// catalogue is spelled PurchasbleWeapons everywhere, including its serialization key.
	/// </summary>
	public virtual ModelCollection< PurchasableItemViewModel > CurrencyItems { get { return this._CurrencyItemsProperty; } }
	
	public virtual ModelCollection< PurchasableShipViewModel > PurchasableShips { get { return this._PurchasableShipsProperty; } }
	
	public virtual ModelCollection< PurchasableWeaponViewModel > PurchasbleWeapons { get { return this._PurchasbleWeaponsProperty; } }
	
	public virtual ModelCollection< PurchasableConsumableViewModel > PurchasableConsumables { get { return this._PurchasableConsumablesProperty; } }

	public virtual CommandWithSender< ShopRootViewModel > InitStore
	{
		get { return this._InitStore; }
		set { this._InitStore = value; }
	}
	public virtual CommandWithSender< ShopRootViewModel > CloseStore
	{
		get { return this._CloseStore; }
		set { this._CloseStore = value; }
	}
	public virtual CommandWithSenderAndArgument< ShopRootViewModel, ShopStage > SetShopStage
	{
		get { return this._SetShopStage; }
		set { this._SetShopStage = value; }
	}

	protected override void WireCommands( Controller controller )
	{
		// The controller must derive from ShopRootControllerBase. The as-cast yields null
		// otherwise, and the following lines read members from it.
		ShopRootControllerBase concrete = controller as ShopRootControllerBase;
        InitStore = new CommandWithSender< ShopRootViewModel >( this, concrete.InitStore );
        CloseStore = new CommandWithSender< ShopRootViewModel >( this, concrete.CloseStore );
        SetShopStage = new CommandWithSenderAndArgument< ShopRootViewModel, ShopStage >( this, concrete.SetShopStage );
	}

	public override void Write( ISerializerStream stream )
	{
		base.Write( stream );
		
        stream.SerializeBool( "SkipMarketShop", SkipMarketShop );
        // The enum travels as its int value. Read casts it back without checking, so an int with
        // no matching ShopStage member is stored as is.
        stream.SerializeInt( "ShopStage", (int)ShopStage );
        
		// Each catalogue has its own DeepSerialize test. A shallow stream skips all four, and Read
		// then leaves their existing contents in place.
		if( stream.DeepSerialize )
			stream.SerializeArray< PurchasableItemViewModel >( "CurrencyItems", CurrencyItems );
		
		if( stream.DeepSerialize )
			stream.SerializeArray< PurchasableShipViewModel >( "PurchasableShips", PurchasableShips );
		
		if( stream.DeepSerialize )
			stream.SerializeArray< PurchasableWeaponViewModel >( "PurchasbleWeapons", PurchasbleWeapons );
		
		if( stream.DeepSerialize )
			stream.SerializeArray< PurchasableConsumableViewModel >( "PurchasableConsumables", PurchasableConsumables );
    }
	
	public override void Read( ISerializerStream stream )
	{
		base.Read( stream );
		
        SkipMarketShop = stream.DeserializeBool( "SkipMarketShop" );
        ShopStage = (ShopStage)stream.DeserializeInt( "ShopStage" );
        
		if( stream.DeepSerialize )
		{
			// Clearing first makes Read replace the catalogue rather than append, so repeated
			// reads do not duplicate items.
			CurrencyItems.Clear();
			CurrencyItems.AddRange( stream.DeserializeObjectArray< PurchasableItemViewModel >( "CurrencyItems" ) );
		}
		
		if( stream.DeepSerialize )
		{
			PurchasableShips.Clear();
			PurchasableShips.AddRange( stream.DeserializeObjectArray< PurchasableShipViewModel >( "PurchasableShips" ) );
		}
		
		if( stream.DeepSerialize )
		{
			PurchasbleWeapons.Clear();
			PurchasbleWeapons.AddRange( stream.DeserializeObjectArray< PurchasableWeaponViewModel >( "PurchasbleWeapons" ) );
		}
		
		if( stream.DeepSerialize )
		{
			PurchasableConsumables.Clear();
			PurchasableConsumables.AddRange( stream.DeserializeObjectArray< PurchasableConsumableViewModel >( "PurchasableConsumables" ) );
		}
	}

	public override void Unbind()
	{
		base.Unbind();
		
		// Each handler removed here matches one of the four catalogue handlers below. Another
		// catalogue would need its own line to stay in step.
		this._CurrencyItemsProperty.CollectionChanged -= ( CurrencyItemsCollectionChanged );
		this._PurchasableShipsProperty.CollectionChanged -= ( PurchasableShipsCollectionChanged );
		this._PurchasbleWeaponsProperty.CollectionChanged -= ( PurchasbleWeaponsCollectionChanged );
		this._PurchasableConsumablesProperty.CollectionChanged -= ( PurchasableConsumablesCollectionChanged );
	}

    protected override void FillProperties( List< ViewModelPropertyInfo > list )
    {
		base.FillProperties( list );
		
		list.Add( new ViewModelPropertyInfo( this._SkipMarketShopProperty, false, false, false, false ) ) ;
		// ShopStage is the only entry here with the third flag set, as the enum-typed properties
		// in the other view models are. Each catalogue sets the first two flags.
		list.Add( new ViewModelPropertyInfo( this._ShopStageProperty, false, false, true, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._CurrencyItemsProperty, true, true, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._PurchasableShipsProperty, true, true, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._PurchasbleWeaponsProperty, true, true, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._PurchasableConsumablesProperty, true, true, false, false ) ) ;
    }
    
    protected override void FillCommands( List< ViewModelCommandInfo > list )
    {
		base.FillCommands( list );
		
		// ParameterType typeof(void) marks commands that take no argument. SetShopStage carries a
		// ShopStage, matching its CommandWithSenderAndArgument type.
		list.Add( new ViewModelCommandInfo( "InitStore", InitStore ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "CloseStore", CloseStore ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "SetShopStage", SetShopStage ) { ParameterType = typeof( ShopStage ) } );
    }

    protected override void CurrencyItemsCollectionChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs args )
    {
		// Only additions carry NewItems, so removed items keep their ParentShopRoot. OfType drops
		// null entries and entries of other types.
		if (args.NewItems == null) return;
		foreach( var model in args.NewItems.OfType< PurchasableItemViewModel >() )
		{
			model.ParentShopRoot = this;
		}
    }

    protected override void PurchasableShipsCollectionChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs args )
    {
		// Same rule as the currency handler: newly added purchasable ships get this root as
		// ParentShopRoot.
		if (args.NewItems == null) return;
		foreach( var model in args.NewItems.OfType< PurchasableShipViewModel >() )
		{
			model.ParentShopRoot = this;
		}
    }

    protected override void PurchasbleWeaponsCollectionChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs args )
    {
		if (args.NewItems == null) return;
		foreach( var model in args.NewItems.OfType< PurchasableWeaponViewModel >() )
		{
			model.ParentShopRoot = this;
		}
    }

    /// <summary>
    /// This is the last of the four handlers of the same shape. Each is tied to one catalogue and
    /// detached in Unbind.
    /// </summary>
    protected override void PurchasableConsumablesCollectionChanged( System.Collections.Specialized.NotifyCollectionChangedEventArgs args )
    {
		if (args.NewItems == null) return;
		foreach( var model in args.NewItems.OfType< PurchasableConsumableViewModel >() )
		{
			model.ParentShopRoot = this;
		}
    }
}
