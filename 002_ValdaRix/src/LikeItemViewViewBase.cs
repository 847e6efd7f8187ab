/*
 * Base item view for a LikeItemViewModel. CreateModel gets its model through RequestViewModel,
 * using a LikeItemController taken from GameManager.Container. The LikeItem property is a typed
 * cast over the inherited ViewModelObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public class LikeItemViewViewBase : PurchasableItemView
{
    public LikeItemViewViewBase()
    {
    }

    public LikeItemViewModel LikeItem
    {

        get
        {
            return (LikeItemViewModel) ViewModelObject;
        }


        set
        {
            ViewModelObject = value;
        }
    }
    public override Type ViewModelType
    {

        get
        {
            return typeof (LikeItemViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        // The container resolves the controller on every call to CreateModel.
        return RequestViewModel(GameManager.Container.Resolve<LikeItemController>());
    }

    public override void Bind()
    {

        base.Bind();
    }
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        base.InitializeViewModel(viewModel);
    }

}
