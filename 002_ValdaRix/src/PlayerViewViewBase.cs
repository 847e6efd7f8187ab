/*
 * Abstract targeter view for a player that carries an inspector-set player number, copies it into
 * the PlayerViewModel on initialization, and exposes a lazily attached
 * ClosestFirstTargetingStrategy.
 */
using UnityEngine;

public abstract class PlayerViewViewBase : TargeterView
{
	[HideInInspector]
	[SerializeField]
	private ClosestFirstTargetingStrategy _ClosestFirstTargetingStrategy;

	[HideInInspector]
	[UFGroup("View Model Properties")]
	public int _PlayerNumber;

	[UFToggleGroup("PlayerNumber")]
	[UFRequireInstanceMethod("PlayerNumberChanged")]
	[HideInInspector]
	public bool _BindPlayerNumber = true;

	/// <summary>
	/// The first read with a null field calls ViewBindings.EnsureComponent on this GameObject and
	/// caches the result in the serialized field.
	/// </summary>
	public virtual ClosestFirstTargetingStrategy ClosestFirstTargetingStrategy
	{
		get
		{
			return _ClosestFirstTargetingStrategy ?? (_ClosestFirstTargetingStrategy = ViewBindings.EnsureComponent<ClosestFirstTargetingStrategy>(gameObject));
		}
		set { _ClosestFirstTargetingStrategy = value; }
	}

	public PlayerViewModel Player
	{
		get { return (PlayerViewModel)ViewModelObject; }
		set { ViewModelObject = value; }
	}

	public override System.Type ViewModelType
	{
		get { return typeof(PlayerViewModel); }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<PlayerController>());
	}

	public virtual void PlayerNumberChanged(int value)
	{
	}

	public override void Bind()
	{
		base.Bind();
		if (_BindPlayerNumber)
		{
			ViewBindings.BindProperty<int>(this, Player._PlayerNumberProperty, PlayerNumberChanged, true);
		}
	}

	protected override void InitializeViewModel(ViewModel viewModel)
	{
		base.InitializeViewModel(viewModel);
		var player = (PlayerViewModel)viewModel;
		// Runs after base initialization, so the inspector's _PlayerNumber overwrites whatever the
		// base set; the cast throws for a model that is not a PlayerViewModel.
		player.PlayerNumber = _PlayerNumber;
	}
}
