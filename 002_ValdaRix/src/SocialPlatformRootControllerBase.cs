/// <summary>
/// Defines the base for the social platform controller. It injects the seven named root view
/// models, and CreateEmpty and CreateSocialPlatformRoot produce SocialPlatformRootViewModel.
/// Initialize narrows its argument before calling the abstract InitializeSocialPlatformRoot. Eight
/// empty actions cover signing in and out, unlocking an achievement by AchievementID, showing
/// achievements, leaderboards and quests, and posting a level or a kill count as an int.
/// </summary>
public abstract class SocialPlatformRootControllerBase : Controller
{
#region Injections

    [Inject( "GameRoot" )]
    public GameRootViewModel GameRoot { get; set; }

    [Inject( "MainMenuRoot" )]
    public MainMenuRootViewModel MainMenuRoot { get; set; }

    [Inject( "FacebookRoot" )]
    public FacebookRootViewModel FacebookRoot { get; set; }

    [Inject( "SocialPlatformRoot" )]
    public SocialPlatformRootViewModel SocialPlatformRoot { get; set; }

    [Inject( "ShopRoot" )]
    public ShopRootViewModel ShopRoot { get; set; }

    [Inject( "LevelsRoot" )]
    public LevelsRootViewModel LevelsRoot { get; set; }

    [Inject( "ShipCustomization" )]
    public ShipCustomizationViewModel ShipCustomization { get; set; }

#endregion

    public override ViewModel CreateEmpty()
    {
        return new SocialPlatformRootViewModel( this, true );
    }

    public virtual SocialPlatformRootViewModel CreateSocialPlatformRoot()
    {
        // The cast throws InvalidCastException if Create yields another type.
        return ( SocialPlatformRootViewModel )Create();
    }

    public override void Initialize( ViewModel viewModel )
    {
        // Skips base.Initialize, like the other root controllers that derive straight from
        // Controller.
        InitializeSocialPlatformRoot  ( ( SocialPlatformRootViewModel )viewModel );
    }

    public abstract void InitializeSocialPlatformRoot    ( SocialPlatformRootViewModel socialPlatformRoot );

#region Controller Actions

    public virtual void SignIn( SocialPlatformRootViewModel socialPlatformRoot )
    {
    }

    public virtual void SignOut( SocialPlatformRootViewModel socialPlatformRoot )
    {
    }

    /// <summary>
    /// The AchievementID is passed through without any check in this base.
    /// </summary>
    public virtual void UnlockAchievement( SocialPlatformRootViewModel socialPlatformRoot, AchievementID arg )
    {
    }

    public virtual void ShowAchievements( SocialPlatformRootViewModel socialPlatformRoot )
    {
    }

    /// <summary>
    /// Both leaderboard posts take a raw int, and any range check is left to an override.
    /// </summary>
    public virtual void PostLevelToLeaderboard( SocialPlatformRootViewModel socialPlatformRoot, int arg )
    {
    }

    public virtual void ShowLeaderboard( SocialPlatformRootViewModel socialPlatformRoot )
    {
    }

    public virtual void PostKillsToLeaderboard( SocialPlatformRootViewModel socialPlatformRoot, int arg )
    {
    }

    public virtual void ShowQuests( SocialPlatformRootViewModel socialPlatformRoot )
    {
    }

#endregion
}
