/*
 * Defines the concrete views for five power-up kinds, all built on PowerUpView. Each one reports
 * its own view model type and fetches a model through RequestViewModel, using the matching
 * controller resolved from GameManager.Container. Each also exposes the bound model through a
 * typed property that casts ViewModelObject. Only the mystery power-up adds anything beyond the
 * base: an inspector-assigned view whose model becomes RandomPowerUp, and an optional binding that
 * reports later changes of that property to RandomPowerUpChanged.
 */
using System;
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public class SpeedUpViewViewBase : PowerUpView 
    {
    	public SpeedUpPowerUpViewModel SpeedUpPowerUp
        {
            get
            {
                // The explicit cast keeps null as null but throws if the bound model is not a
                // SpeedUpPowerUpViewModel.
                return (SpeedUpPowerUpViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof (SpeedUpPowerUpViewModel);
            }
        }
    	public override ViewModel CreateModel()
    	{
    		// The controller is resolved from the global container on every call, so
    		// GameManager.Container must be set up before the view creates its model.
    		return RequestViewModel(GameManager.Container.Resolve<SpeedUpPowerUpController>());
    	}
        
    	public override void Bind()
    	{
    		base.Bind();
    	}
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		base.InitializeViewModel(viewModel);
    
    	}
    
    
    }
    public class SlowDownViewViewBase : PowerUpView 
    {
    	public SlowDownPowerUpViewModel SlowDownPowerUp
        {
            get
            {
                return (SlowDownPowerUpViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof (SlowDownPowerUpViewModel);
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<SlowDownPowerUpController>());
    	}
        
    	public override void Bind()
    	{
    		base.Bind();
    	}
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		base.InitializeViewModel(viewModel);
    
    	}
    
    
    }
    public class MysteryPowerUpViewViewBase : PowerUpView 
    {
    	/// <summary>
    	/// Another view whose model becomes the starting RandomPowerUp; if it is left empty,
    	/// RandomPowerUp starts as null.
    	/// </summary>
    	[HideInInspector]
    	[UFGroup("View Model Properties")]
    	public ViewBase _RandomPowerUp;
    	
    	/// <summary>
    	/// When this is cleared in the inspector, Bind skips the RandomPowerUp subscription, so
    	/// this view never calls RandomPowerUpChanged.
    	/// </summary>
    	[UFToggleGroup("RandomPowerUp")]
    	[HideInInspector]
    	public bool _BindRandomPowerUp = true;
        public MysteryPowerUpViewModel MysteryPowerUp
        {
            get
            {
                return (MysteryPowerUpViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof (MysteryPowerUpViewModel);
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<MysteryPowerUpController>());
    	}
        
    	/// <summary>
    	/// Empty hook for subclasses; it receives the new RandomPowerUp value, which can be null.
    	/// </summary>
    	public virtual void RandomPowerUpChanged(PowerUpViewModel value)
    	{
    	}
    	
    	public override void Bind()
    	{
    		base.Bind();
    		// Bind reads MysteryPowerUp, so a MysteryPowerUpViewModel must already be bound here
    		// or the property access fails.
    		if (_BindRandomPowerUp)
    		{
    			this.BindProperty(MysteryPowerUp._RandomPowerUpProperty, RandomPowerUpChanged, true);
    		}
    	}
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		base.InitializeViewModel(viewModel);
            
    		var MysteryPowerUpViewModel = ((MysteryPowerUpViewModel)viewModel);
    		// The null check covers an unassigned field. The as cast yields null when the
    		// referenced view's model is not a PowerUpViewModel, for example a view bound to a
    		// ShipViewModel.
    		MysteryPowerUpViewModel.RandomPowerUp = _RandomPowerUp == null ? null : _RandomPowerUp.ViewModelObject as PowerUpViewModel;
    
    	}
    
    
    }
    public class DoubleBarrelViewViewBase : PowerUpView 
    {
    	public DoubleBarrelPowerUpViewModel DoubleBarrelPowerUp
        {
            get
            {
                return (DoubleBarrelPowerUpViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof (DoubleBarrelPowerUpViewModel);
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<DoubleBarrelPowerUpController>());
    	}
        
    	public override void Bind()
    	{
    		base.Bind();
    	}
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		base.InitializeViewModel(viewModel);
    
    	}
    
    
    }
    public class HealthPowerUpViewViewBase : PowerUpView 
    {
    	public HealthPowerUpViewModel HealthPowerUp
        {
            get
            {
                return (HealthPowerUpViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof (HealthPowerUpViewModel);
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<HealthPowerUpController>());
    	}
        
    	public override void Bind()
    	{
    		base.Bind();
    	}
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		base.InitializeViewModel(viewModel);
    
    	}
    
    
    }
    
}
