using System;
using UnityEngine;
/// <summary>
/// Root of level progress. A single fixed identifier is shared by every instance.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class LevelsRootViewBase : ViewBase
{
    [HideInInspector]
    [UFGroup("View Model Properties")]
    public int _CurrentLevel = default(int);

    public override string DefaultIdentifier
    {
        get { return "LevelsRoot"; }
    }

    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(LevelsRootViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to LevelsRootViewModel
    /// </summary>
    public LevelsRootViewModel LevelsRoot
    {
        get { return (LevelsRootViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<LevelsRootController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var model = (LevelsRootViewModel) viewModel;
        
        // Copied unchecked. Zero is the default when the inspector is left unset.
        model.CurrentLevel = _CurrentLevel;
    }
    
    /// <summary>
    /// Executes the viewmodels InitLevels command
    /// </summary>
    public virtual void ExecuteInitLevels()
    {
        ExecuteCommand(LevelsRoot.InitLevels);
    }
    
    /// <summary>
    /// Executes the viewmodels CompleteLevel command
    /// </summary>
    public virtual void ExecuteCompleteLevel(System.Int32 arg)
    {
        // The level number is passed explicitly and need not equal CurrentLevel.
        ExecuteCommand(LevelsRoot.CompleteLevel, arg);
    }
    
    /// <summary>
    /// Executes the viewmodels LoadAndStartLevel command
    /// </summary>
    public virtual void ExecuteLoadAndStartLevel(System.Int32 arg)
    {
        // Loading and starting are one command. A separate start exists only on LevelViewBase.
        ExecuteCommand(LevelsRoot.LoadAndStartLevel, arg);
    }
}
