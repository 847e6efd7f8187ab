/*
 * Binds a targeter view to its view model. Four properties feed overridable handlers, the state is
 * dispatched by type to per-state hooks, and a per-frame stream writes a computed avatar position
 * back into the model.
 */
using UniRx;
using UnityEngine;

public class TargeterViewViewBase : TargeterViewBase
{
	[SerializeField]
	[HideInInspector]
	private TargetingStrategy _TargetingStrategy;

	[HideInInspector]
	[SerializeField]
	private Looper _Looper;

	/// <summary>
	/// Holds the current avatar-position subscription so ResetAvatarPosition can dispose it before
	/// subscribing again.
	/// </summary>
	private System.IDisposable _AvatarPositionDisposable;

	[HideInInspector]
	[UFRequireInstanceMethod("AutoTargetChanged")]
	[UFToggleGroup("AutoTarget")]
	public bool _BindAutoTarget = true;

	[UFToggleGroup("Target")]
	[HideInInspector]
	public bool _BindTarget = true;

	[UFToggleGroup("TargeterState")]
	[HideInInspector]
	[UFRequireInstanceMethod("TargeterStateChanged")]
	public bool _BindTargeterState = true;

	[UFToggleGroup("Ship")]
	[HideInInspector]
	public bool _BindShip = true;

	/// <summary>
	/// A null backing field triggers ViewBindings.EnsureComponent on this GameObject, and the
	/// result is cached in the serialized field; Looper works the same way.
	/// </summary>
	public virtual TargetingStrategy TargetingStrategy
	{
		get
		{
			return _TargetingStrategy ?? (_TargetingStrategy = ViewBindings.EnsureComponent<TargetingStrategy>(gameObject));
		}
		set { _TargetingStrategy = value; }
	}

	public virtual Looper Looper
	{
		get
		{
			return _Looper ?? (_Looper = ViewBindings.EnsureComponent<Looper>(gameObject));
		}
		set { _Looper = value; }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<TargeterController>());
	}

	public virtual void AutoTargetChanged(bool value)
	{
	}

	public virtual void TargetChanged(TargeterViewModel value)
	{
	}

	/// <summary>
	/// Uses separate if checks rather than else-if: a null state matches none, and each matching
	/// type runs its hook.
	/// </summary>
	public virtual void TargeterStateChanged(Invert.StateMachine.State value)
	{
		if (value is Idle)
		{
			OnIdle();
		}
		if (value is AttackMode)
		{
			OnAttackMode();
		}
		if (value is GettingHit)
		{
			OnGettingHit();
		}
		if (value is Dead)
		{
			OnDead();
		}
	}

	public virtual void OnIdle()
	{
	}

	public virtual void OnAttackMode()
	{
	}

	public virtual void OnGettingHit()
	{
	}

	public virtual void OnDead()
	{
	}

	public virtual void ShipChanged(ShipViewModel value)
	{
	}

	/// <summary>
	/// Disposing the old subscription first keeps repeated calls from stacking several position
	/// updates; the new one is also tied to this view through DisposeWith.
	/// </summary>
	public virtual void ResetAvatarPosition()
	{
		if (_AvatarPositionDisposable != null)
		{
			_AvatarPositionDisposable.Dispose();
		}
		_AvatarPositionDisposable = ViewBindings.DisposeWith(GetAvatarPositionObservable().Subscribe(Targeter._AvatarPositionProperty), this);
	}

	/// <summary>
	/// The default returns (0,0,0), so unless this is overridden the model's AvatarPosition
	/// receives zero every frame.
	/// </summary>
	protected virtual Vector3 CalculateAvatarPosition()
	{
		return default(Vector3);
	}

	protected virtual UniRx.IObservable<Vector3> GetAvatarPositionObservable()
	{
		return UpdateAsObservable().Select(p => CalculateAvatarPosition());
	}

	public override void Bind()
	{
		base.Bind();
		ResetAvatarPosition();
		if (_BindAutoTarget)
		{
			ViewBindings.BindProperty<bool>(this, Targeter._AutoTargetProperty, AutoTargetChanged, true);
		}
		if (_BindTarget)
		{
			ViewBindings.BindProperty<TargeterViewModel>(this, Targeter._TargetProperty, TargetChanged, true);
		}
		if (_BindTargeterState)
		{
			ViewBindings.BindProperty<Invert.StateMachine.State>(this, Targeter._TargeterStateProperty, TargeterStateChanged, true);
		}
		if (_BindShip)
		{
			ViewBindings.BindProperty<ShipViewModel>(this, Targeter._ShipProperty, ShipChanged, true);
		}
	}
}
