using System;
using UnityEngine;
/// <summary>
/// Sharing through one social provider set in the inspector.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class SocialInteractionsViewBase : ViewBase
{
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public SocialProvider _Provider;

        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(SocialInteractionsViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to SocialInteractionsViewModel
    /// </summary>
    public SocialInteractionsViewModel SocialInteractions
    {
        get { return (SocialInteractionsViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<SocialInteractionsController>());
    }
    
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var model = (SocialInteractionsViewModel) viewModel;
        
        // Copied once, so changing the inspector field later does not switch the provider.
        model.Provider = _Provider;
    }
    
    /// <summary>
    /// Executes the viewmodels Share command
    /// </summary>
    public virtual void ExecuteShare(string arg)
    {
        // The string is passed unchanged. An empty or null value is not checked here.
        ExecuteCommand(SocialInteractions.Share, arg);
    }
}
