/*
 * Adds only a display name to its base. Every other override here simply calls the base
 * implementation.
 */
using System.Collections.Generic;

using Drasaren;

public class SlowDownPowerUpViewModel : SlowDownPowerUpViewModelBase
{
	public SlowDownPowerUpViewModel( SlowDownPowerUpControllerBase controller, bool initialize = true ) : base( controller, initialize )
	{
	}
	
	public SlowDownPowerUpViewModel()
	{
	}

	/// <summary>
	/// The text wraps the minus sign in a color tag, so it shows as a red minus only where the UI
	/// interprets that markup.
	/// </summary>
	public override string DisplayName { get { return "Speed<color=red>-</color>"; } }
	
	protected override void WireCommands( Controller controller )
	{
		base.WireCommands( controller );
	}

	public override void Write( ISerializerStream stream )
	{
		base.Write( stream );
    }
	
	public override void Read( ISerializerStream stream )
	{
		base.Read( stream );
	}

	public override void Unbind()
	{
		base.Unbind();
	}

    protected override void FillProperties( List< ViewModelPropertyInfo > list )
    {
		base.FillProperties( list );
    }
    
    protected override void FillCommands( List< ViewModelCommandInfo > list )
    {
		base.FillCommands( list );
    }
}
