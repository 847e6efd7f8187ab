/*
 * Holds which SocialProvider is in use and a Share command that forwards a string argument to the
 * controller. The provider is always written and read as an int under the key Provider, with no
 * deep-serialization branch.
 */
using System.Collections.Generic;

using Drasaren;

public class SocialInteractionsViewModel : SocialInteractionsViewModelBase
{
	public SocialInteractionsViewModel( SocialInteractionsControllerBase controller, bool initialize = true ) : base( controller, initialize )
	{
	}
	
	public SocialInteractionsViewModel()
	{
	}
	
	public virtual P<SocialProvider> ProviderProperty { get { return this._ProviderProperty; } }
	public virtual SocialProvider Provider
	{
		get { return this._ProviderProperty.Value; }
		set { this._ProviderProperty.Value = value; }
	}

	public virtual CommandWithSenderAndArgument< SocialInteractionsViewModel, string > Share
	{
		get { return this._Share; }
		set { this._Share = value; }
	}
	
	protected override void WireCommands( Controller controller )
	{
		// Requires a SocialInteractionsControllerBase. For any other controller the as-cast gives
		// null, and wiring Share then fails.
		SocialInteractionsControllerBase concrete = controller as SocialInteractionsControllerBase;
        Share = new CommandWithSenderAndArgument< SocialInteractionsViewModel, string >( this, concrete.Share );
	}

	public override void Write( ISerializerStream stream )
	{
		base.Write( stream );
		
        stream.SerializeInt( "Provider", (int)Provider );
    }
	
	public override void Read( ISerializerStream stream )
	{
		base.Read( stream );
		
        // The int is cast back to SocialProvider unchecked, so a value with no matching member is
        // kept as is.
        Provider = (SocialProvider)stream.DeserializeInt( "Provider" );
	}

	public override void Unbind()
	{
		base.Unbind();
	}

    protected override void FillProperties( List< ViewModelPropertyInfo > list )
    {
		base.FillProperties( list );
		
		list.Add( new ViewModelPropertyInfo( this._ProviderProperty, false, false, true, false ) ) ;
    }
    
    protected override void FillCommands( List< ViewModelCommandInfo > list )
    {
		base.FillCommands( list );
		
		// ParameterType string matches the argument type of the Share command.
		list.Add( new ViewModelCommandInfo( "Share", Share ) { ParameterType = typeof( string ) } );
    }
}
