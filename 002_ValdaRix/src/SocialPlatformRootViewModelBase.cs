/*
 * Declares eight commands for a social platform. They sign in and out, unlock an achievement by
 * AchievementID, show achievements, leaderboards and quests, and post an int level or kill count
 * to the leaderboard. There are no properties, and Bind only calls base.Bind.
 */
using Invert.uFrame.MVVM;
using Invert.Core;
using uFrame.Kernel;


[DiagramInfoAttribute(@"uFrameObvador")]
public class SocialPlatformRootViewModelBase : ViewModel {    
    // Commands
    protected CommandWithSender<SocialPlatformRootViewModel> _SignIn;
    protected CommandWithSender<SocialPlatformRootViewModel> _SignOut;
    protected CommandWithSenderAndArgument<SocialPlatformRootViewModel, AchievementID> _UnlockAchievement;
    protected CommandWithSender<SocialPlatformRootViewModel> _ShowAchievements;
    protected CommandWithSenderAndArgument<SocialPlatformRootViewModel, int> _PostLevelToLeaderboard;
    protected CommandWithSender<SocialPlatformRootViewModel> _ShowLeaderboard;
    protected CommandWithSenderAndArgument<SocialPlatformRootViewModel, int> _PostKillsToLeaderboard;
    protected CommandWithSender<SocialPlatformRootViewModel> _ShowQuests;
    public SocialPlatformRootViewModelBase(SocialPlatformRootControllerBase controller, bool initialize = true) : base(controller, initialize) { 
    }
    public SocialPlatformRootViewModelBase() : base() { 
    }
    public override void Bind() {
        base.Bind();
    }
}
