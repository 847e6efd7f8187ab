/*
 * Provides the base pair for slots. SlotControllerBase receives named roots plus the ship,
 * customisation and consumable controllers by injection. It builds SlotViewModel instances, routes
 * Initialize to InitializeSlot, and offers empty Select, Buy and AddConsumable handlers for
 * subclasses. SlotViewBase copies availability, button, item ID, consumable and price from the
 * inspector into the view model. Its Execute methods fire the matching Select, Buy and
 * AddConsumable commands on the bound slot.
 */
using System;
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public abstract class SlotControllerBase : Controller 
    {
    	[Inject("GameRoot")]
    	public GameRootViewModel GameRoot { get; set; }
    	
    	[Inject("MainMenuRoot")]
    	public MainMenuRootViewModel MainMenuRoot { get; set; }
    	
    	[Inject("FacebookRoot")]
    	public FacebookRootViewModel FacebookRoot { get; set; }
    	
    	[Inject("SocialPlatformRoot")]
    	public SocialPlatformRootViewModel SocialPlatformRoot { get; set; }
    	
    	[Inject("ShopRoot")]
    	public ShopRootViewModel ShopRoot { get; set; }
    	
    	[Inject("LevelsRoot")]
    	public LevelsRootViewModel LevelsRoot { get; set; }
    	
    	[Inject("ShipCustomization")]
    	public ShipCustomizationViewModel ShipCustomization { get; set; }
    	[Inject]
    	public ShipCustomizationController ShipCustomizationController { get; set; }
    	[Inject]
    	public ShipController ShipController { get; set; }
    	[Inject]
    	public PurchasableConsumableController PurchasableConsumableController { get; set; }
    	public override ViewModel CreateEmpty()
    	{
    		return new SlotViewModel(this, true);
    	}
    	public virtual SlotViewModel CreateSlot()
    	{
    		// The cast throws if Create yields anything but a SlotViewModel.
    		return (SlotViewModel)Create();
    	}
    	public override void Initialize(ViewModel viewModel)
    	{
    		// base.Initialize is not called here; the subclass hook receives the cast slot
    		// directly, and a model that is not a slot throws on the cast.
    		InitializeSlot((SlotViewModel)viewModel);
    	}
    	
    	/// <summary>
    	/// Empty default; a subclass overrides whichever of these handlers it needs and receives
    	/// the slot as the argument.
    	/// </summary>
    	public virtual void Select(SlotViewModel slot)
    	{
    	}
    	
    	public virtual void Buy(SlotViewModel slot)
    	{
    	}
    	
    	public virtual void AddConsumable(SlotViewModel slot)
    	{
    	}
    	
    	public abstract void InitializeSlot(SlotViewModel slot);
    }
    [DiagramInfoAttribute("uFrameObvador")]
    public abstract class SlotViewBase : ViewBase
    {
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public bool _IsAvailable;
    
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public JoystickButton _Button;
    
    	/// <summary>
    	/// Copied unchanged into the model's ConsumableItemID during InitializeViewModel.
    	/// </summary>
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public string _ConsumableItemID;
    	
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public ViewBase _Consumable;
    
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public int _Price;
    public override System.Type ViewModelType
        {
            get
            {
                return typeof (SlotViewModel);
            }
        }
        public SlotViewModel Slot
        {
            get
            {
                return (SlotViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<SlotController>());
    	}
        
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		var SlotViewModel = ((SlotViewModel)viewModel);
    		SlotViewModel.IsAvailable = _IsAvailable;
    		SlotViewModel.Button = _Button;
    		SlotViewModel.ConsumableItemID = _ConsumableItemID;
    		// Null when no consumable view is assigned or when its model is not a
    		// PurchasableConsumableViewModel.
    		SlotViewModel.Consumable = _Consumable == null ? null : _Consumable.ViewModelObject as PurchasableConsumableViewModel;
    		SlotViewModel.Price = _Price;
    	}
    	/// <summary>
    	/// Each Execute method reads Slot, so a SlotViewModel must be bound before any of them is
    	/// called.
    	/// </summary>
    	public virtual void ExecuteSelect()
    	{
    		ExecuteCommand(Slot.Select);
    	}
    	public virtual void ExecuteBuy()
    	{
    		ExecuteCommand(Slot.Buy);
    	}
    	public virtual void ExecuteAddConsumable()
    	{
    		ExecuteCommand(Slot.AddConsumable);
    	}
    }
    
}
