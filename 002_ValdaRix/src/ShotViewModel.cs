/*
 * Carries a shot's destroy-on-hit flag, self-destruct time and recoil as observable values, and
 * exposes one Explode command routed to the controller. The three values are serialized under
 * fixed keys with no deep-serialization branch, so a shallow stream carries all of the shot state
 * defined here. ParentWeapon is a plain reference that is neither serialized nor registered as a
 * property.
 */
using System.Collections.Generic;

using Drasaren;

public class ShotViewModel : ShotViewModelBase
{
	private WeaponViewModel _ParentWeapon;

	public ShotViewModel( ShotControllerBase controller, bool initialize = true ) : base( controller, initialize )
	{
	}
	
	public ShotViewModel()
	{
	}
	
	public virtual P<bool> IsDestroyedOnHitProperty { get { return this._IsDestroyedOnHitProperty; } }
	public virtual bool IsDestroyedOnHit
	{
		get { return this._IsDestroyedOnHitProperty.Value; }
		set { this._IsDestroyedOnHitProperty.Value = value; }
	}
	
	public virtual P<float> AutoDestroyTimeProperty { get { return this._AutoDestroyTimeProperty; } }
	public virtual float AutoDestroyTime
	{
		get { return this._AutoDestroyTimeProperty.Value; }
		set { this._AutoDestroyTimeProperty.Value = value; }
	}
	
	public virtual P<float> RecoilProperty { get { return this._RecoilProperty; } }
	public virtual float Recoil
	{
		get { return this._RecoilProperty.Value; }
		set { this._RecoilProperty.Value = value; }
	}

	public virtual CommandWithSender< ShotViewModel > Explode
	{
		get { return this._Explode; }
		set { this._Explode = value; }
	}

	public virtual WeaponViewModel ParentWeapon
	{
		get { return this._ParentWeapon; }
		set { this._ParentWeapon = value; }
	}
	
	protected override void WireCommands( Controller controller )
	{
		// Requires a ShotControllerBase. Any other controller leaves concrete null, and wiring
		// Explode then fails.
		ShotControllerBase concrete = controller as ShotControllerBase;
        Explode = new CommandWithSender< ShotViewModel >( this, concrete.Explode );
	}

	public override void Write( ISerializerStream stream )
	{
		base.Write( stream );
		
        // These keys must match the ones in Read for a value to survive a write-then-read round
        // trip.
        stream.SerializeBool( "IsDestroyedOnHit", IsDestroyedOnHit );
        stream.SerializeFloat( "AutoDestroyTime", AutoDestroyTime );
        stream.SerializeFloat( "Recoil", Recoil );
    }
	
	public override void Read( ISerializerStream stream )
	{
		base.Read( stream );
		
        IsDestroyedOnHit = stream.DeserializeBool( "IsDestroyedOnHit" );
        AutoDestroyTime = stream.DeserializeFloat( "AutoDestroyTime" );
        // Recoil is the last value read, mirroring its position as the last value written.
        Recoil = stream.DeserializeFloat( "Recoil" );
	}

	public override void Unbind()
	{
		base.Unbind();
	}

    protected override void FillProperties( List< ViewModelPropertyInfo > list )
    {
		base.FillProperties( list );
		
		list.Add( new ViewModelPropertyInfo( this._IsDestroyedOnHitProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._AutoDestroyTimeProperty, false, false, false, false ) ) ;
		list.Add( new ViewModelPropertyInfo( this._RecoilProperty, false, false, false, false ) ) ;
    }
    
    protected override void FillCommands( List< ViewModelCommandInfo > list )
    {
		base.FillCommands( list );
		
		// Explode takes no argument, hence ParameterType typeof(void).
		list.Add( new ViewModelCommandInfo( "Explode", Explode ) { ParameterType = typeof( void ) } );
    }
}
