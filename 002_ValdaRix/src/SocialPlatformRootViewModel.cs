/*
 * Exposes eight social-platform commands for sign-in, sign-out, achievements, leaderboards and
 * quests, and holds no properties of its own. WireCommands binds each command to the same-named
 * controller method with this view model as sender. FillCommands registers them under matching
 * name strings with their argument types. Write, Read, Unbind and FillProperties only defer to the
 * base, so serialization carries nothing added here.
 */
using System.Collections.Generic;

using Drasaren;

public class SocialPlatformRootViewModel : SocialPlatformRootViewModelBase
{
	public SocialPlatformRootViewModel( SocialPlatformRootControllerBase controller, bool initialize = true ) : base( controller, initialize )
	{
	}
	
	public SocialPlatformRootViewModel()
	{
	}

	public virtual CommandWithSender< SocialPlatformRootViewModel > SignIn
	{
		get { return this._SignIn; }
		set { this._SignIn = value; }
	}

	public virtual CommandWithSender< SocialPlatformRootViewModel > SignOut
	{
		get { return this._SignOut; }
		set { this._SignOut = value; }
	}

	/// <summary>
	/// Takes an AchievementID, the only argument type among these commands that is neither void nor
	/// int.
	/// </summary>
	public virtual CommandWithSenderAndArgument< SocialPlatformRootViewModel, AchievementID > UnlockAchievement
	{
		get { return this._UnlockAchievement; }
		set { this._UnlockAchievement = value; }
	}

	public virtual CommandWithSender< SocialPlatformRootViewModel > ShowAchievements
	{
		get { return this._ShowAchievements; }
		set { this._ShowAchievements = value; }
	}

	/// <summary>
	/// This command and PostKillsToLeaderboard are the two that carry an int. The controller method
	/// each one reaches decides how the number is used.
	/// </summary>
	public virtual CommandWithSenderAndArgument< SocialPlatformRootViewModel, int > PostLevelToLeaderboard
	{
		get { return this._PostLevelToLeaderboard; }
		set { this._PostLevelToLeaderboard = value; }
	}

	public virtual CommandWithSender< SocialPlatformRootViewModel > ShowLeaderboard
	{
		get { return this._ShowLeaderboard; }
		set { this._ShowLeaderboard = value; }
	}

	public virtual CommandWithSenderAndArgument< SocialPlatformRootViewModel, int > PostKillsToLeaderboard
	{
		get { return this._PostKillsToLeaderboard; }
		set { this._PostKillsToLeaderboard = value; }
	}

	public virtual CommandWithSender< SocialPlatformRootViewModel > ShowQuests
	{
		get { return this._ShowQuests; }
		set { this._ShowQuests = value; }
	}
	
	protected override void WireCommands( Controller controller )
	{
		// The controller must derive from SocialPlatformRootControllerBase. Otherwise the cast
		// gives null, and wiring the first command fails.
		SocialPlatformRootControllerBase concrete = controller as SocialPlatformRootControllerBase;
        SignIn = new CommandWithSender< SocialPlatformRootViewModel >( this, concrete.SignIn );
        SignOut = new CommandWithSender< SocialPlatformRootViewModel >( this, concrete.SignOut );
        UnlockAchievement = new CommandWithSenderAndArgument< SocialPlatformRootViewModel, AchievementID >( this, concrete.UnlockAchievement );
        ShowAchievements = new CommandWithSender< SocialPlatformRootViewModel >( this, concrete.ShowAchievements );
        PostLevelToLeaderboard = new CommandWithSenderAndArgument< SocialPlatformRootViewModel, int >( this, concrete.PostLevelToLeaderboard );
        ShowLeaderboard = new CommandWithSender< SocialPlatformRootViewModel >( this, concrete.ShowLeaderboard );
        PostKillsToLeaderboard = new CommandWithSenderAndArgument< SocialPlatformRootViewModel, int >( this, concrete.PostKillsToLeaderboard );
        ShowQuests = new CommandWithSender< SocialPlatformRootViewModel >( this, concrete.ShowQuests );
	}

	/// <summary>
	/// No values of this class go into the stream, and commands are not serialized.
	/// </summary>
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

    /// <summary>
    /// Adds nothing, since the class declares no properties of its own.
    /// </summary>
    protected override void FillProperties( List< ViewModelPropertyInfo > list )
    {
		base.FillProperties( list );
    }
    
    protected override void FillCommands( List< ViewModelCommandInfo > list )
    {
		base.FillCommands( list );
		
		// Each name string matches its property name, and each ParameterType matches its command's
		// argument: void for sender-only commands, AchievementID or int for the others.
		list.Add( new ViewModelCommandInfo( "SignIn", SignIn ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "SignOut", SignOut ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "UnlockAchievement", UnlockAchievement ) { ParameterType = typeof( AchievementID ) } );
		list.Add( new ViewModelCommandInfo( "ShowAchievements", ShowAchievements ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "PostLevelToLeaderboard", PostLevelToLeaderboard ) { ParameterType = typeof( int ) } );
		list.Add( new ViewModelCommandInfo( "ShowLeaderboard", ShowLeaderboard ) { ParameterType = typeof( void ) } );
		list.Add( new ViewModelCommandInfo( "PostKillsToLeaderboard", PostKillsToLeaderboard ) { ParameterType = typeof( int ) } );
		list.Add( new ViewModelCommandInfo( "ShowQuests", ShowQuests ) { ParameterType = typeof( void ) } );
    }
}
