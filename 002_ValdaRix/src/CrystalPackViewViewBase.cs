/*
 * Connects a crystal pack view to its CrystalPackViewModel. InitializeViewModel copies the
 * inspector values for popularity, currency amount and percent free into a new model. Bind then
 * subscribes the overridable Changed methods to the model's matching properties. The model comes
 * from RequestViewModel, using a CrystalPackController resolved from GameManager.Container.
 */
using UnityEngine;

public class CrystalPackViewViewBase : PurchasableItemView
{
		[UFGroup("View Model Properties"), HideInInspector] public string _Popularity;
		
		[UFToggleGroup("Popularity"), HideInInspector, UFRequireInstanceMethod("PopularityChanged")]
		public bool _BindPopularity = true;
		
		[UFGroup("View Model Properties"), HideInInspector] public int _CurrencyAmount;
		
		[UFToggleGroup("CurrencyAmount"), HideInInspector, UFRequireInstanceMethod("CurrencyAmountChanged")]
		public bool _BindCurrencyAmount = true;
		
		[UFGroup("View Model Properties"), HideInInspector] public int _PercentFree;
		
		[UFToggleGroup("PercentFree"), HideInInspector, UFRequireInstanceMethod("PercentFreeChanged")]
		public bool _BindPercentFree = true;

		/// <summary>
		/// The explicit cast throws InvalidCastException if ViewModelObject holds a non-null object
		/// of another type.
		/// </summary>
		public CrystalPackViewModel CrystalPack
		{
			get
			{
				return (CrystalPackViewModel)ViewModelObject;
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
				return typeof(CrystalPackViewModel);
			}
		}
		
		public override ViewModel CreateModel()
		{
			return RequestViewModel(GameManager.Container.Resolve<CrystalPackController>());
		}
		
		public virtual void PopularityChanged(string value) 
		{
		}
		
		public virtual void CurrencyAmountChanged(int value) 
		{
		}
		
		public virtual void PercentFreeChanged(int value) 
		{
		}
		
		/// <summary>
		/// base.Bind runs before these subscriptions. A toggle set to false skips its BindProperty
		/// call, so that property's Changed method is never called through this binding.
		/// </summary>
		public override void Bind() 
		{
			base.Bind();
			if (_BindPopularity) ViewBindings.BindProperty(this, CrystalPack._PopularityProperty, PopularityChanged, true);
			if (_BindCurrencyAmount) ViewBindings.BindProperty(this, CrystalPack._CurrencyAmountProperty, CurrencyAmountChanged, true);
			if (_BindPercentFree) ViewBindings.BindProperty(this, CrystalPack._PercentFreeProperty, PercentFreeChanged, true);
		}
		
		/// <summary>
		/// The base setup runs first, then the serialized inspector fields become the model's
		/// starting values.
		/// </summary>
		protected override void InitializeViewModel(ViewModel viewModel)
		{
			base.InitializeViewModel(viewModel);
			var model = (CrystalPackViewModel)viewModel;
			model.Popularity = this._Popularity;
			model.CurrencyAmount = this._CurrencyAmount;
			model.PercentFree = this._PercentFree;
		}
}
