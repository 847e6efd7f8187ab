/*
 * Base item view for a WatchVideoItemViewModel. CreateModel resolves a WatchVideoItemController
 * from GameManager.Container and passes it to RequestViewModel. The WatchVideoItem property is a
 * typed view of the shared ViewModelObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public class WatchVideoItemViewViewBase : PurchasableItemView
{
    public WatchVideoItemViewViewBase()
    {
    }

    public WatchVideoItemViewModel WatchVideoItem
    {

        get
        {
            return (WatchVideoItemViewModel) ViewModelObject;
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
            // ViewModelType names the same type that the WatchVideoItem getter casts to.
            return typeof (WatchVideoItemViewModel);
        }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<WatchVideoItemController>());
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
