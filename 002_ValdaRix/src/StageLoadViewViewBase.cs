/*
 * Base view for stage loading. It takes the MainMenuRoot model via MainMenuRootController. When
 * _BindIsBetweenStages is true, it routes the model's IsBetweenStages values into the
 * IsBetweenStagesChanged hook.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Invert.Data;

public class StageLoadViewViewBase : MainMenuRootViewBase
{
    public StageLoadViewViewBase()
    {
    }

    [HideInInspector]
    [UFToggleGroup("IsBetweenStages")]
    [UFRequireInstanceMethod("IsBetweenStagesChanged")]
    public bool _BindIsBetweenStages = true;

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<MainMenuRootController>());
    }

    /// <summary>
    /// Empty hook that subclasses override; it receives each bound bool value.
    /// </summary>
    public virtual void IsBetweenStagesChanged(bool value)
    {
    }

    public override void Bind()
    {

        base.Bind();
        // If the flag is false, no binding is made and the hook is not called by Bind.
        if (_BindIsBetweenStages)
        {
            ViewBindings.BindProperty(this as IBindable, MainMenuRoot._IsBetweenStagesProperty, (System.Action<bool>)IsBetweenStagesChanged );
        }
    }
}
