/*
 * Concrete missile view that reports MissileViewModel as its view model type and obtains a model
 * through MissileController resolved from GameManager.Container. Bind and InitializeViewModel only
 * defer to ShotView.
 */
using System;
using System.ComponentModel;
using Invert.Common;
using Invert.IOC;
using UnityEngine;
using UnityEngine.UI;
namespace uFrame.MVVM
{
    public class MissileViewViewBase : ShotView 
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
                // A null ViewModelObject stays null, while a model of another type makes the cast
                // throw.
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
