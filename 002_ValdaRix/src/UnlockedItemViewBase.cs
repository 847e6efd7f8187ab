using System;
using UnityEngine;
/// <summary>
/// Marker item type with no extra fields.
/// </summary>
[DiagramInfo("uFrameObvador")]
public abstract class UnlockedItemViewBase : PurchasableItemViewBase
{
        
    /// <summary>
    /// This is the type of the viewmodel.
    /// </summary>
    public override Type ViewModelType
    {
        get { return typeof(UnlockedItemViewModel); }
    }

    /// <summary>
    /// Convenience property for casting the ViewModelObject to UnlockedItemViewModel
    /// </summary>
    public UnlockedItemViewModel UnlockedItem
    {
        get { return (UnlockedItemViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
    
    public override ViewModel CreateModel()
    {
        return  RequestViewModel(GameManager.Container.Resolve<UnlockedItemController>());
    }
    
    /// <summary>
    /// Only the base item fields are copied.
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }
}
