using System;
using UnityEngine;
/// <summary>
/// Item type with no fields of its own.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class WatchVideoItemViewBase : PurchasableItemViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(WatchVideoItemViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to WatchVideoItemViewModel
    /// </summary>
    public WatchVideoItemViewModel WatchVideoItem
    {
        get { return (WatchVideoItemViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<WatchVideoItemController>());
    }
    
    /// <summary>
    /// Only the base item fields are copied.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}
