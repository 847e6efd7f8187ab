/*
 * Base controller for AdsViewModel. CreateEmpty builds the model, Initialize casts it and passes
 * it to the abstract InitializeAds, and the named root view models are injected by the container.
 * Each ad command has an empty virtual handler, which AdsController overrides for LoadAd and
 * ShowAd.
 */
using Invert.Core;

using Invert.IOC;
using Invert.StateMachine;
using Invert.MVVM;
using Invert.Data;
using Invert.Json;
using UnityEngine;

public abstract class AdsControllerBase : Controller 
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
    public override ViewModel CreateEmpty()
    {
	    return new AdsViewModel(this, true);
    }
	
	public virtual AdsViewModel CreateAds()
	{
		return (AdsViewModel)Create();
	}

    public override void Initialize(ViewModel viewModel)
    {
		// Passing any other view model type throws InvalidCastException here.
		InitializeAds((AdsViewModel)viewModel);
    }

    

    public abstract void InitializeAds(AdsViewModel ads);
    


    /// <summary>
    /// AdsController calls this base version first; SkipAd, CompleteAdWatch and GetReadyToShowAd
    /// are not overridden there, so they stay no-ops.
    /// </summary>
    public virtual void LoadAd(AdsViewModel ads)
{
}

    public virtual void ShowAd(AdsViewModel ads)
{
}

    public virtual void SkipAd(AdsViewModel ads)
{
}

    public virtual void CompleteAdWatch(AdsViewModel ads)
{
}

    public virtual void GetReadyToShowAd(AdsViewModel ads)
{
}

}
