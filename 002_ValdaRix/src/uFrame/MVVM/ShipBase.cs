/*
 * Provides the base pair for ships. ShipControllerBase receives named root view models and sibling
 * controllers from the container, creates ShipViewModel instances and forwards initialisation to
 * the abstract InitializeShip. ShipViewBase keeps inspector values for the ship's stats, health
 * and weapon. It copies them into a new ShipViewModel in InitializeViewModel and resolves
 * ShipController from GameManager.Container when it needs a model.
 */
using System;
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public abstract class ShipControllerBase : Controller 
    {
    	/// <summary>
    	/// Filled by container injection under the given name; these named roots and the unnamed
    	/// controllers below stay null until injection has run.
    	/// </summary>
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
    	public PurchasableShipController PurchasableShipController { get; set; }
    	[Inject]
    	public ShipCustomizationController ShipCustomizationController { get; set; }
    	[Inject]
    	public TargeterController TargeterController { get; set; }
    	[Inject]
    	public WeaponController WeaponController { get; set; }
    	[Inject]
    	public SlotController SlotController { get; set; }
    	public override ViewModel CreateEmpty()
    	{
    		return new ShipViewModel(this, true);
    	}
    	public virtual ShipViewModel CreateShip()
    	{
    		// The cast throws if Create yields anything but a ShipViewModel.
    		return (ShipViewModel)Create();
    	}
    	public override void Initialize(ViewModel viewModel)
    	{
    		// The ship view model is handed directly to the abstract hook; base.Initialize is not
    		// called from here.
    		InitializeShip((ShipViewModel)viewModel);
    	}
    	
    	public abstract void InitializeShip(ShipViewModel ship);
    }
    [DiagramInfoAttribute("uFrameObvador")]
    public abstract class ShipViewBase : ViewBase
    {
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public float _Acceleration;
    
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public float _TopSpeed;
    
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public float _Defence;
    
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public float _ShieldChargeAmount;
    
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public bool _IsShieldRecharge;
    
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public float _Health;
    
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public float _MaxHealth;
    	
    	/// <summary>
    	/// Another view whose model becomes the ship's starting Weapon.
    	/// </summary>
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public ViewBase _Weapon;
    public override System.Type ViewModelType
        {
            get
            {
                return typeof (ShipViewModel);
            }
        }
        public ShipViewModel Ship
        {
            get
            {
                return (ShipViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<ShipController>());
    	}
        
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		// Inspector values are copied field by field with no clamping in this method. For
    		// example, _Health 50 and _MaxHealth 100 give Health 50 and MaxHealth 100.
    		var ShipViewModel = ((ShipViewModel)viewModel);
    		ShipViewModel.Acceleration = _Acceleration;
    		ShipViewModel.TopSpeed = _TopSpeed;
    		ShipViewModel.Defence = _Defence;
    		ShipViewModel.ShieldChargeAmount = _ShieldChargeAmount;
    		ShipViewModel.IsShieldRecharge = _IsShieldRecharge;
    		ShipViewModel.Health = _Health;
    		ShipViewModel.MaxHealth = _MaxHealth;
    		// Null when no weapon view is assigned or when its model is not a WeaponViewModel.
    		ShipViewModel.Weapon = _Weapon == null ? null : _Weapon.ViewModelObject as WeaponViewModel;
    	}
    
    }
    
}
