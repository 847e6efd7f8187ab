using System;
using UnityEngine;
/// <summary>
/// One selectable level.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class LevelViewBase : ViewBase
{
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public int _LevelNumber = default(int);

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(LevelViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to LevelViewModel
    /// </summary>
    public LevelViewModel Level
    {
        get { return (LevelViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<LevelController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var model = (LevelViewModel) viewModel;
        
        // Unset levels all default to zero, so duplicates are not caught here.
        model.LevelNumber = _LevelNumber;
    }
    
    /// <summary>
    /// Executes the viewmodels StartLevel command
    /// </summary>
    public virtual void ExecuteStartLevel()
    {
        // StartLevel and PrepLevel are separate. The order between them is the caller's job.
        ExecuteCommand(Level.StartLevel);
    }
    
    /// <summary>
    /// Executes the viewmodels PrepLevel command
    /// </summary>
    public virtual void ExecutePrepLevel()
    {
        ExecuteCommand(Level.PrepLevel);
    }
}
