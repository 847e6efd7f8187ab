/*
 * Base view for the social platform. It resolves SocialPlatformRootController from
 * GameManager.Container to obtain its view model and exposes one Execute method per command on
 * that model, eight in all. Two of these commands take an int, one takes an AchievementID, and the
 * rest take no argument. No inspector values are copied, so initialization leaves the model as it
 * was created.
 */
using System;
using UnityEngine;
using Invert.uFrame.MVVM;

[DiagramInfo("uFrameObvador")]
public abstract class SocialPlatformRootViewBase : ViewBase
{

    protected SocialPlatformRootViewBase()
    {
    }

    public override string DefaultIdentifier
    {
        get { return "SocialPlatformRoot"; }
    }

    public override Type ViewModelType
    {
        get { return typeof (SocialPlatformRootViewModel); }
    }

    public SocialPlatformRootViewModel SocialPlatformRoot
    {
        // A model of any other type throws InvalidCastException here, and a null model makes each
        // Execute method below throw when it reads a command.
        get { return (SocialPlatformRootViewModel) (object) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// Override this method to create a new view model for this graphic
    /// </summary>
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<SocialPlatformRootController>());
    }

    /// <summary>
    /// Override this method to initialize the viewmodel created after Create Model is called
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
    }

    public virtual void ExecuteSignIn()
    {
        ExecuteCommand(SocialPlatformRoot.SignIn);
    }

    public virtual void ExecuteSignOut()
    {
        ExecuteCommand(SocialPlatformRoot.SignOut);
    }

    public virtual void ExecuteUnlockAchievement(AchievementID arg)
    {
        ExecuteCommand(SocialPlatformRoot.UnlockAchievement, arg);
    }

    public virtual void ExecuteShowAchievements()
    {
        ExecuteCommand(SocialPlatformRoot.ShowAchievements);
    }

    /// <summary>
    /// The int is passed unchanged; no range check happens here, so zero or negative values reach
    /// the command as given.
    /// </summary>
    public virtual void ExecutePostLevelToLeaderboard(int arg)
    {
        ExecuteCommand(SocialPlatformRoot.PostLevelToLeaderboard, arg);
    }

    public virtual void ExecuteShowLeaderboard()
    {
        ExecuteCommand(SocialPlatformRoot.ShowLeaderboard);
    }

    public virtual void ExecutePostKillsToLeaderboard(int arg)
    {
        ExecuteCommand(SocialPlatformRoot.PostKillsToLeaderboard, arg);
    }

    public virtual void ExecuteShowQuests()
    {

        ExecuteCommand(SocialPlatformRoot.ShowQuests);
    }
}
