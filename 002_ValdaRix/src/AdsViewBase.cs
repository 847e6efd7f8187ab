/*
 * Unity view base bound to an AdsViewModel. CreateModel resolves AdsController from
 * GameManager.Container to request its model. The inspector value _IsSkippable is copied into the
 * model on initialization, and each ad command gets an Execute method so UI events can fire it on
 * the bound model.
 */
using System;
using Invert.Core;

using Invert.IOC;
using Invert.StateMachine;
using Invert.MVVM;
using Invert.Data;
using Invert.Json;
using UnityEngine;

[DiagramInfo("uFrameObvador")]
public abstract class AdsViewBase : ViewBase
{
	
	[UFGroup("View Model Properties"), HideInInspector]
	public bool _IsSkippable;

    // Properties
    public override Type ViewModelType
    {
        get { return typeof (AdsViewModel); }
    }

	public AdsViewModel Ads
	{
		// A null ViewModelObject gives null here; any other model type throws
		// InvalidCastException.
		get { return (AdsViewModel) ViewModelObject; }
		set { ViewModelObject = value; }
	}

    // Methods
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<AdsController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        AdsViewModel model = (AdsViewModel) viewModel;
        model.IsSkippable = _IsSkippable;
    }

    public virtual void ExecuteLoadAd()
    {
        // A model must be bound first; with none, Ads is null and every Execute method throws
        // NullReferenceException.
        ExecuteCommand(Ads.LoadAd);
    }

    public virtual void ExecuteShowAd()
    {
        ExecuteCommand(Ads.ShowAd);
    }

    public virtual void ExecuteSkipAd()
    {
        ExecuteCommand(Ads.SkipAd);
    }

    public virtual void ExecuteCompleteAdWatch()
    {
        ExecuteCommand(Ads.CompleteAdWatch);
    }

    public virtual void ExecuteGetReadyToShowAd()
    {
        ExecuteCommand(Ads.GetReadyToShowAd);
    }

}
