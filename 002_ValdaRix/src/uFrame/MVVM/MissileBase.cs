/*
 * Supplies the missile layer of a shot type. The controller base builds MissileViewModel instances
 * and adds a missile-specific initialise hook after the inherited shot setup. The view base
 * resolves MissileController from GameManager.Container when it needs a model, and exposes the
 * bound model typed as MissileViewModel.
 */
using System;
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public abstract class MissileControllerBase : ShotController 
    {
    	public override ViewModel CreateEmpty()
    	{
    		return new MissileViewModel(this, true);
    	}
    	public virtual MissileViewModel CreateMissile()
    	{
    		// The cast throws InvalidCastException if Create returns a view model of any other
    		// type.
    		return (MissileViewModel)Create();
    	}
    	public override void Initialize(ViewModel viewModel)
    	{
    		// Base setup runs first, so InitializeMissile receives a view model the shot chain has
    		// already prepared.
    		base.Initialize(viewModel);
    		InitializeMissile((MissileViewModel)viewModel);
    	}
    	public abstract void InitializeMissile(MissileViewModel missile);
    }
    [DiagramInfoAttribute("uFrameObvador")]
    public abstract class MissileViewBase : ShotViewBase
    {
    public override System.Type ViewModelType
        {
            get
            {
                return typeof (MissileViewModel);
            }
        }
        public MissileViewModel Missile
        {
            get
            {
                return (MissileViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<MissileController>());
    	}
        
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		base.InitializeViewModel(viewModel);
            
    
    	}
    
    }
    
}
