/*
 * Supplies the laser-beam layer of a shot type. The controller base builds LaserBeamViewModel
 * instances and adds a laser-specific initialise hook after the inherited shot setup. The view
 * base resolves LaserBeamController from GameManager.Container when it needs a model, and exposes
 * the bound model typed as LaserBeamViewModel.
 */
using System;
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public abstract class LaserBeamControllerBase : ShotController 
    {
    	public override ViewModel CreateEmpty()
    	{
    		return new LaserBeamViewModel(this, true);
    	}
    	public virtual LaserBeamViewModel CreateLaserBeam()
    	{
    		// The cast throws InvalidCastException if Create returns a view model of any other
    		// type.
    		return (LaserBeamViewModel)Create();
    	}
    	public override void Initialize(ViewModel viewModel)
    	{
    		// Base setup runs before the abstract hook, so InitializeLaserBeam sees a view model
    		// the shot chain has already prepared.
    		base.Initialize(viewModel);
    		InitializeLaserBeam((LaserBeamViewModel)viewModel);
    	}
    	public abstract void InitializeLaserBeam(LaserBeamViewModel laserBeam);
    }
    [DiagramInfoAttribute("uFrameObvador")]
    public abstract class LaserBeamViewBase : ShotViewBase
    {
    public override System.Type ViewModelType
        {
            get
            {
                return typeof (LaserBeamViewModel);
            }
        }
        public LaserBeamViewModel LaserBeam
        {
            get
            {
                return (LaserBeamViewModel) ViewModelObject;
            }
            set
            {
                ViewModelObject = value;
            }
        }
    	public override ViewModel CreateModel()
    	{
    		return RequestViewModel(GameManager.Container.Resolve<LaserBeamController>());
    	}
        
    
    	protected override void InitializeViewModel(ViewModel viewModel)
    	{
    		base.InitializeViewModel(viewModel);
            
    
    	}
    
    }
    
}
