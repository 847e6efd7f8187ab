/*
 * Base view for a shop category button. It uses the ShopRoot model obtained through
 * ShopRootController. When _BindShopStage is true, it feeds each ShopStage value to the
 * ShopStageChanged hook.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public class ShopCategoryButtonViewViewBase : ShopRootViewBase
{
    public ShopCategoryButtonViewViewBase()
    {
    }

    [HideInInspector]
    [UFRequireInstanceMethod("ShopStageChanged")]
    [UFToggleGroup("ShopStage")]
    public bool _BindShopStage = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<ShopRootController>());
    }

    /// <summary>
    /// Empty hook that a subclass overrides to react to the shop stage.
    /// </summary>
    public virtual void ShopStageChanged(ShopStage value)
    {
    }

    public override void Bind()
    {

        base.Bind();
        // With the flag false, Bind makes no stage binding and ShopStageChanged is not called from
        // here.
        if (_BindShopStage)
        {
            ViewBindings.BindProperty(this as IBindable, ShopRoot._ShopStageProperty, (System.Action<ShopStage>)ShopStageChanged );
        }
    }
}
