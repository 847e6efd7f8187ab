using System;
using UnityEngine;
/// <summary>
/// Item type with no fields of its own.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class LikeItemViewBase : PurchasableItemViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(LikeItemViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to LikeItemViewModel
    /// </summary>
    public LikeItemViewModel LikeItem
    {
        get { return (LikeItemViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<LikeItemController>());
    }
    
    /// <summary>
    /// Only the base item fields are copied.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}
