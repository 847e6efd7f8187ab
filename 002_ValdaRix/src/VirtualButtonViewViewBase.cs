/*
 * Game root view that requests its model from GameRootController and forwards the root's
 * ControlType value to an overridable handler.
 */
using UnityEngine;

public class VirtualButtonViewViewBase : GameRootViewBase
{
	[UFToggleGroup("ControlType")]
	[HideInInspector]
	[UFRequireInstanceMethod("ControlTypeChanged")]
	public bool _BindControlType = true;

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<GameRootController>());
	}

	public virtual void ControlTypeChanged(ControlType value)
	{
	}

	public override void Bind()
	{
		base.Bind();
		if (_BindControlType)
		{
			// Skipped entirely when _BindControlType is false.
			ViewBindings.BindProperty<ControlType>(this, GameRoot._ControlTypeProperty, ControlTypeChanged, true);
		}
	}
}
