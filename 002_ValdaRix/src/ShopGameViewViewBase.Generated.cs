/*
 * Shop root view variant that requests its model from the container's ShopRootController and binds
 * just as ShopRootViewBase does.
 */
using uFrame.MVVM;



public class ShopGameViewViewBase : ShopRootViewBase {
    public override ViewModel CreateModel() {
        return RequestViewModel(GameManager.Container.Resolve<ShopRootController>(null, false));
    }
    public override void Bind() {
        base.Bind();
    }
}
