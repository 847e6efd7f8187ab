/*
 * Provides the base pair for shots, which laser beams and missiles build on through ShotController
 * and ShotViewBase. ShotControllerBase receives named roots and WeaponController by injection,
 * creates ShotViewModel instances and routes Initialize to the abstract InitializeShot.
 * ShotViewBase copies its inspector values for destruction on hit, auto-destroy time and recoil
 * into the view model, and it can fire the Explode command. ShotViewViewBase is the concrete view
 * and adds no bindings of its own.
 */
using System;
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public abstract class ShotControllerBase : Controller 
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
    	public WeaponController WeaponController { get; set; }
    	public override ViewModel CreateEmpty()
    	{
    		return new ShotViewModel(this, true);
    	}
    	public virtual ShotViewModel CreateShot()
    	{
    		// The cast throws if Create yields anything but a ShotViewModel.
    		return (ShotViewModel)Create();
    	}
    	public override void Initialize(ViewModel viewModel)
    	{
    		InitializeShot((ShotViewModel)viewModel);
    	}
    	
    	/// <summary>
    	/// Does nothing by default; subclasses override it to react when a shot explodes.
    	/// </summary>
    	public virtual void Explode(ShotViewModel shot)
    	{
    	}
    	public abstract void InitializeShot(ShotViewModel shot);
    }
    [DiagramInfoAttribute("uFrameObvador")]
    public abstract class ShotViewBase : ViewBase
    {
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public bool _IsDestroyedOnHit;
    
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public float _AutoDestroyTime;
    
    	[UFGroup("View Model Properties")]
    	[HideInInspector]
    	public float _Recoil;
    public override System.Type ViewModelType
        {
            get
            {
                return typeof (ShotViewModel);
            }
        }
        public ShotViewModel Shot
        {
            get
            {
                return (ShotViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<ShotController>());
    	}
        
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		// base.InitializeViewModel is not called here, and the three inspector values go
    		// straight into the model; for example, _AutoDestroyTime 2 sets AutoDestroyTime to 2.
    		var ShotViewModel = ((ShotViewModel)viewModel);
    		ShotViewModel.IsDestroyedOnHit = _IsDestroyedOnHit;
    		ShotViewModel.AutoDestroyTime = _AutoDestroyTime;
    		ShotViewModel.Recoil = _Recoil;
    	}
    	public virtual void ExecuteExplode()
    	{
    		// Reads Shot, so a ShotViewModel must be bound; with none, accessing Explode throws.
    		ExecuteCommand(Shot.Explode);
    	}
    }
    public class ShotViewViewBase : ShotViewBase 
    {
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<ShotController>());
    	}
    	
    	public override void Bind()
    	{
    		base.Bind();
    	}
    }
    
}
