/*
 * Base view for enemies. It seeds a new EnemyViewModel's IsBoss from the inspector and subscribes
 * IsBossChanged when _BindIsBoss is on. It also exposes a PlayerTargeting component that is
 * fetched once on first use.
 */
using UnityEngine;

public abstract class EnemyViewViewBase : TargeterView
{
		[SerializeField, HideInInspector]
		private PlayerTargeting _PlayerTargeting;
		
		/// <summary>
		/// While the backing field is null, the getter calls EnsureComponent on this gameObject and
		/// stores the result, and later reads reuse it.
		/// </summary>
		public virtual PlayerTargeting PlayerTargeting {
			get
			{
				return _PlayerTargeting ?? (_PlayerTargeting = ViewBindings.EnsureComponent<PlayerTargeting>(gameObject));
			}
			set
			{
				_PlayerTargeting = value;
			}
		}

		[UFGroup("View Model Properties"), HideInInspector] public bool _IsBoss;
		
		[UFToggleGroup("IsBoss"), HideInInspector, UFRequireInstanceMethod("IsBossChanged")]
		public bool _BindIsBoss = true;

		public EnemyViewModel Enemy
		{
			get
			{
				return (EnemyViewModel)ViewModelObject;
			}
			set
			{
				ViewModelObject = value;
			}
		}	
		
		public override System.Type ViewModelType
		{
			get
			{
				return typeof(EnemyViewModel);
			}
		}
		
		public override ViewModel CreateModel()
		{
			return RequestViewModel(GameManager.Container.Resolve<EnemyController>());
		}
		
		public virtual void IsBossChanged(bool value) 
		{
		}
		
		/// <summary>
		/// If the toggle is false, IsBossChanged receives no updates from this binding.
		/// </summary>
		public override void Bind() 
		{
			base.Bind();
			if (_BindIsBoss) ViewBindings.BindProperty(this, Enemy._IsBossProperty, IsBossChanged, true);
		}
		
		protected override void InitializeViewModel(ViewModel viewModel)
		{
			base.InitializeViewModel(viewModel);
			var model = (EnemyViewModel)viewModel;
			model.IsBoss = this._IsBoss;
		}
}
