/*
 * Holds the concrete views for ships and slots. ShipViewViewBase wires ShipViewModel changes to
 * overridable hooks. It mirrors the Slots collection as child views, one per SlotViewModel, and
 * forwards Health, MaxHealth and Weapon changes to empty virtual methods. SlotViewViewBase only
 * resolves SlotController. SlotGuiViewViewBase forwards slot property changes and the
 * AddConsumable command to hooks. Every binding is guarded by an inspector toggle that defaults to
 * true, and each one is made in Bind after base.Bind.
 */
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public class ShipViewViewBase : ShipViewBase 
    {
    	[HideInInspector]
    	[UFToggleGroup("Slots")]
    	public bool _BindSlots = true;
    	
    	/// <summary>
    	/// Passed unchanged as the last argument of BindToViewCollection for the slot views.
    	/// </summary>
    	[UFGroup("Slots")]
    	[HideInInspector]
    	public bool _SlotsSceneFirst;
    	
    	/// <summary>
    	/// Transform handed to BindToViewCollection along with the slot views.
    	/// </summary>
    	[UFGroup("Slots")]
    	[HideInInspector]
    	public UnityEngine.Transform _SlotsContainer;
    	
    	[UFRequireInstanceMethod("HealthChanged")]
    	[HideInInspector]
    	[UFToggleGroup("Health")]
    	public bool _BindHealth = true;
    	
    	[UFToggleGroup("MaxHealth")]
    	[HideInInspector]
    	[UFRequireInstanceMethod("MaxHealthChanged")]
    	public bool _BindMaxHealth = true;
    	
    	[UFToggleGroup("Weapon")]
    	[HideInInspector]
    	public bool _BindWeapon = true;
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<ShipController>());
    	}
    	
    	/// <summary>
    	/// Default factory for each slot entry, where InstantiateView builds a view for the given
    	/// SlotViewModel; override it to create slot views differently.
    	/// </summary>
    	public virtual ViewBase CreateSlotsView(SlotViewModel item)
    	{
    		return InstantiateView(item);
    	}
    	
    	/// <summary>
    	/// Empty hook that the collection binding is given as its added callback; it receives the
    	/// view built for the slot.
    	/// </summary>
    	public virtual void SlotsAdded(ViewBase item)
    	{
    	}
    	
    	public virtual void SlotsRemoved(ViewBase item)
    	{
    	}
    	
    	public virtual void HealthChanged(float value)
    	{
    	}
    	
    	public virtual void MaxHealthChanged(float value)
    	{
    	}
    	
    	public virtual void WeaponChanged(WeaponViewModel value)
    	{
    	}
    	
    	public override void Bind()
    	{
    		base.Bind();
    		// The bindings read Ship, so a ShipViewModel must already be bound when Bind runs.
    		if (_BindSlots)
    		{
    			// The lambda narrows each collection item with as, so an item that is not a
    			// SlotViewModel reaches CreateSlotsView as null.
    			this.BindToViewCollection<SlotViewModel>(Ship._SlotsProperty, (viewModel) => CreateSlotsView((viewModel as SlotViewModel)), SlotsAdded, SlotsRemoved, _SlotsContainer, _SlotsSceneFirst);
    		}
    		
    		if (_BindHealth)
    		{
    			this.BindProperty(Ship._HealthProperty, HealthChanged, true);
    		}
    		
    		if (_BindMaxHealth)
    		{
    			this.BindProperty(Ship._MaxHealthProperty, MaxHealthChanged, true);
    		}
    		
    		if (_BindWeapon)
    		{
    			this.BindProperty(Ship._WeaponProperty, WeaponChanged, true);
    		}
    	}
    }
    public class SlotViewViewBase : SlotViewBase 
    {
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<SlotController>());
    	}
    	
    	public override void Bind()
    	{
    		base.Bind();
    	}
    }
    public class SlotGuiViewViewBase : SlotViewBase 
    {
    	[UFToggleGroup("IsAvailable")]
    	[UFRequireInstanceMethod("IsAvailableChanged")]
    	[HideInInspector]
    	public bool _BindIsAvailable = true;
    	
    	[UFRequireInstanceMethod("ConsumableItemIDChanged")]
    	[UFToggleGroup("ConsumableItemID")]
    	[HideInInspector]
    	public bool _BindConsumableItemID = true;
    	
    	[UFToggleGroup("Consumable")]
    	[HideInInspector]
    	public bool _BindConsumable = true;
    	
    	[UFToggleGroup("AddConsumable")]
    	[HideInInspector]
    	public bool _BindAddConsumable = true;
    	
    	[UFRequireInstanceMethod("PriceChanged")]
    	[HideInInspector]
    	[UFToggleGroup("Price")]
    	public bool _BindPrice = true;
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<SlotController>());
    	}
    	
    	public virtual void IsAvailableChanged(bool value)
    	{
    	}
    	
    	public virtual void ConsumableItemIDChanged(string value)
    	{
    	}
    	
    	public virtual void ConsumableChanged(PurchasableConsumableViewModel value)
    	{
    	}
    	
    	public virtual void AddConsumableExecuted()
    	{
    	}
    	
    	public virtual void PriceChanged(int value)
    	{
    	}
    	
    	public override void Bind()
    	{
    		base.Bind();
    		// Each toggle switches off exactly one binding; a disabled one means this view never
    		// calls the matching hook.
    		if (_BindIsAvailable)
    		{
    			this.BindProperty(Slot._IsAvailableProperty, IsAvailableChanged, true);
    		}
    		
    		if (_BindConsumableItemID)
    		{
    			this.BindProperty(Slot._ConsumableItemIDProperty, ConsumableItemIDChanged, true);
    		}
    		
    		if (_BindConsumable)
    		{
    			this.BindProperty(Slot._ConsumableProperty, ConsumableChanged, true);
    		}
    		
    		if (_BindAddConsumable)
    		{
    			// Unlike the other bindings, this one is tied to executions of the AddConsumable
    			// command rather than to a property value.
    			this.BindCommandExecuted(Slot.AddConsumable, AddConsumableExecuted);
    		}
    		
    		if (_BindPrice)
    		{
    			this.BindProperty(Slot._PriceProperty, PriceChanged, true);
    		}
    	}
    }
    
}
