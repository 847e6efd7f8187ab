/*
 * Base view for MainMenuRoot: its two hidden serialized fields seed the view model's Stage and
 * IsBetweenStages in InitializeViewModel, and each Execute method forwards to the MainMenuRoot
 * command of the same name, passing the argument where there is one.
 */
using System;
using UnityEngine;

[DiagramInfo("uFrameObvador")]
public abstract class MainMenuRootViewBase : ViewBase
{
    /// <summary>
    /// Hidden in the inspector; InitializeViewModel copies it into the view model's Stage.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public MenuStages _Stage;

    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _IsBetweenStages;

    public override string DefaultIdentifier
    {
        get { return "MainMenuRoot"; }
    }

    public override Type ViewModelType
    {
        get { return typeof (MainMenuRootViewModel); }
    }

    public MainMenuRootViewModel MainMenuRoot
    {
        get { return (MainMenuRootViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// The cast throws unless the view model is a MainMenuRootViewModel, the type ViewModelType
    /// names.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var viewModelCasted = (MainMenuRootViewModel) viewModel;
        viewModelCasted.Stage = _Stage;
        viewModelCasted.IsBetweenStages = _IsBetweenStages;
    }

    public virtual void ExecuteQuit()
    {
        ExecuteCommand(MainMenuRoot.Quit);
    }

    public virtual void ExecuteStartLevel()
    {
        ExecuteCommand(MainMenuRoot.StartLevel);
    }

    /// <summary>
    /// The stage goes through as the ShowMenu command's argument.
    /// </summary>
    public virtual void ExecuteShowMenu(MenuStages arg)
    {
        ExecuteCommand(MainMenuRoot.ShowMenu, arg);
    }

    public virtual void ExecuteGetThePartyStarted()
    {
        ExecuteCommand(MainMenuRoot.GetThePartyStarted);
    }

    public virtual void ExecuteCustomizePlayerShip(int arg)
    {
        ExecuteCommand(MainMenuRoot.CustomizePlayerShip, arg);
    }

    public virtual void ExecuteInit()
    {
        ExecuteCommand(MainMenuRoot.Init);
    }
}
