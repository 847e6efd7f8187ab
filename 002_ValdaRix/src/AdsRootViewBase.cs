using System;
using UnityEngine;
/// <summary>
/// Has no inspector state. The view only forwards ad commands to the model.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class AdsRootViewBase : ViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(AdsRootViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to AdsRootViewModel
    /// </summary>
    public AdsRootViewModel AdsRoot
    {
        get { return (AdsRootViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<AdsRootController>());
    }
    
    /// <summary>
    /// Left empty because no inspector values exist to copy.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
    }
    
    /// <summary>
    /// Executes the viewmodels LoadAd command
    /// </summary>
    public virtual void ExecuteLoadAd()
    {
        ExecuteCommand(AdsRoot.LoadAd);
    }
    
    /// <summary>
    /// Executes the viewmodels ShowAd command
    /// </summary>
    public virtual void ExecuteShowAd()
    {
        // Only forwards the command. Any ordering with LoadAd or GetReadyToShowAd is left to the
        // controller.
        ExecuteCommand(AdsRoot.ShowAd);
    }
    
    /// <summary>
    /// Executes the viewmodels SkipAd command
    /// </summary>
    public virtual void ExecuteSkipAd()
    {
        ExecuteCommand(AdsRoot.SkipAd);
    }
    
    /// <summary>
    /// Executes the viewmodels CompleteAdWatch command
    /// </summary>
    public virtual void ExecuteCompleteAdWatch()
    {
        // Fired separately from SkipAd, so handlers can tell a finished view from a skipped one.
        ExecuteCommand(AdsRoot.CompleteAdWatch);
    }
    
    /// <summary>
    /// Executes the viewmodels GetReadyToShowAd command
    /// </summary>
    public virtual void ExecuteGetReadyToShowAd()
    {
        ExecuteCommand(AdsRoot.GetReadyToShowAd);
    }
}
