/*
 * Requests its view model through the container-resolved MainMenuRootController; Bind adds nothing
 * beyond the base binding.
 */
using UnityEngine;

public class MainMenuRootViewViewBase : MainMenuRootViewBase
{
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<MainMenuRootController>());
    }

    public override void Bind()
    {
        base.Bind();
    }
}
