/*
 * Base view for the shop. It gets its view model through the ShopRootController resolved from
 * GameManager.Container, then seeds that model with two inspector values. Its three Execute
 * methods forward store commands on that model to ExecuteCommand, reading them through ShopRoot.
 */
using System;
using Invert.uFrame.MVVM;
using UnityEngine;

[DiagramInfo("uFrameObvador")]
public abstract class ShopRootViewBase : ViewBase
{
    /// <summary>
    /// Hidden in the inspector yet still public and serialized; InitializeViewModel copies this
    /// value and _ShopStage onto the new model.
    /// </summary>
    [UFGroup("View Model Properties")]
    [HideInInspector]
    public bool _SkipMarketShop;

    [HideInInspector]
    [UFGroup("View Model Properties")]
    public ShopStage _ShopStage;

    protected ShopRootViewBase()
    {
    }

    public override string DefaultIdentifier
    {
        get { return "ShopRoot"; }
    }

    public override Type ViewModelType
    {
        get { return typeof (ShopRootViewModel); }
    }

    public ShopRootViewModel ShopRoot
    {
        // The cast through object throws InvalidCastException if the model is another type; null
        // passes through as null.
        get { return (ShopRootViewModel) (object) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    /// <summary>
    /// Override this method to create a new view model for this graphic
    /// </summary>
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ShopRootController>());
    }

    /// <summary>
    /// Override this method to initialize the viewmodel created after Create Model is called
    /// </summary>
    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var viewModelCasted = (ShopRootViewModel) viewModel;
        viewModelCasted.SkipMarketShop = _SkipMarketShop;
        viewModelCasted.ShopStage = _ShopStage;
    }

    public virtual void ExecuteInitStore()
    {
        ExecuteCommand(ShopRoot.InitStore);
    }

    public virtual void ExecuteCloseStore()
    {
        ExecuteCommand(ShopRoot.CloseStore);
    }

    public virtual void ExecuteSetShopStage(ShopStage arg)
    {
        ExecuteCommand(ShopRoot.SetShopStage, arg);
    }
}
