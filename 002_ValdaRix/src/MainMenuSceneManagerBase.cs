/*
 * Builds the main menu scene's object graph and its two outgoing scene transitions. Each view
 * model and controller property creates its object on first read unless something has already
 * assigned one. Setup reads every property, registers the results with Container, calls InjectAll,
 * and then hands each root view model to its controller. Initialize later subscribes to two
 * MainMenuRoot streams, and each emission moves to a TargetingSceneManager scene with the matching
 * settings object.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class MainMenuSceneManagerBase : SceneManager
{
    /// <summary>
    /// The name in this attribute is the same key that Setup uses to register the view model, so
    /// injection by name and the registration refer to one instance.
    /// </summary>
    [InjectAttribute("ShipCustomization")]
    public virtual ShipCustomizationViewModel ShipCustomization
    {
		// Reading this getter passes ShipCustomizationController to CreateInstanceViewModel, so
		// the first read also creates that controller if it does not exist yet.
		get
		{
			if (_ShipCustomization == null)
				_ShipCustomization = CreateInstanceViewModel<ShipCustomizationViewModel>(ShipCustomizationController, "ShipCustomization");
			return _ShipCustomization;
		}
		// Assigning a value, by injection or by other code, replaces the lazy default; assigning
		// null makes the next read build a fresh instance.
		set { _ShipCustomization = value; }
	}
    private ShipCustomizationViewModel _ShipCustomization;

    /// <summary>
    /// Like ShipCustomization, this is keyed by name, and its first read also creates
    /// LevelsRootController.
    /// </summary>
    [InjectAttribute("LevelsRoot")]
    public virtual LevelsRootViewModel LevelsRoot
    {
		get
		{
			if (_LevelsRoot == null)
				_LevelsRoot = CreateInstanceViewModel<LevelsRootViewModel>(LevelsRootController, "LevelsRoot");
			return _LevelsRoot;
		}
		set { _LevelsRoot = value; }
	}
    private LevelsRootViewModel _LevelsRoot;

    /// <summary>
    /// The first read of ShopRoot also creates ShopRootController, because the controller property
    /// is evaluated as an argument before the view model is built.
    /// </summary>
    [InjectAttribute("ShopRoot")]
    public virtual ShopRootViewModel ShopRoot
    {
		get
		{
			if (_ShopRoot == null)
				_ShopRoot = CreateInstanceViewModel<ShopRootViewModel>(ShopRootController, "ShopRoot");
			return _ShopRoot;
		}
		set { _ShopRoot = value; }
	}
    private ShopRootViewModel _ShopRoot;

    [InjectAttribute("SocialPlatformRoot")]
    public virtual SocialPlatformRootViewModel SocialPlatformRoot
    {
		get
		{
			if (_SocialPlatformRoot == null)
				_SocialPlatformRoot = CreateInstanceViewModel<SocialPlatformRootViewModel>(SocialPlatformRootController, "SocialPlatformRoot");
			return _SocialPlatformRoot;
		}
		set { _SocialPlatformRoot = value; }
	}
    private SocialPlatformRootViewModel _SocialPlatformRoot;

    /// <summary>
    /// The first read of FacebookRoot creates FacebookRootController along with the view model.
    /// </summary>
    [InjectAttribute("FacebookRoot")]
    public virtual FacebookRootViewModel FacebookRoot
    {
		get
		{
			if (_FacebookRoot == null)
				_FacebookRoot = CreateInstanceViewModel<FacebookRootViewModel>(FacebookRootController, "FacebookRoot");
			return _FacebookRoot;
		}
		set { _FacebookRoot = value; }
	}
    private FacebookRootViewModel _FacebookRoot;

    /// <summary>
    /// MainMenuRoot is also read in Initialize; if Setup has not yet filled the field, that read
    /// creates a separate instance there.
    /// </summary>
    [InjectAttribute("MainMenuRoot")]
    public virtual MainMenuRootViewModel MainMenuRoot
    {
		get
		{
			if (_MainMenuRoot == null)
				_MainMenuRoot = CreateInstanceViewModel<MainMenuRootViewModel>(MainMenuRootController, "MainMenuRoot");
			return _MainMenuRoot;
		}
		set { _MainMenuRoot = value; }
	}
    private MainMenuRootViewModel _MainMenuRoot;

    /// <summary>
    /// Controllers carry no name in the attribute, so they are resolved by type alone, one instance
    /// per controller type.
    /// </summary>
    [InjectAttribute]
    public virtual MainMenuRootController MainMenuRootController
    {
		get
		{
			if (_MainMenuRootController == null)
				_MainMenuRootController = new MainMenuRootController { Container = Container };;
			return _MainMenuRootController;
		}
		set { _MainMenuRootController = value; }
	}
    private MainMenuRootController _MainMenuRootController;

    [InjectAttribute]
    public virtual FacebookRootController FacebookRootController
    {
		get
		{
			if (_FacebookRootController == null)
				_FacebookRootController = new FacebookRootController { Container = Container };;
			return _FacebookRootController;
		}
		set { _FacebookRootController = value; }
	}
    private FacebookRootController _FacebookRootController;

    [InjectAttribute]
    public virtual SocialPlatformRootController SocialPlatformRootController
    {
		get
		{
			if (_SocialPlatformRootController == null)
				_SocialPlatformRootController = new SocialPlatformRootController { Container = Container };;
			return _SocialPlatformRootController;
		}
		set { _SocialPlatformRootController = value; }
	}
    private SocialPlatformRootController _SocialPlatformRootController;

    [InjectAttribute]
    public virtual ShopRootController ShopRootController
    {
		get
		{
			if (_ShopRootController == null)
				_ShopRootController = new ShopRootController { Container = Container };;
			return _ShopRootController;
		}
		set { _ShopRootController = value; }
	}
    private ShopRootController _ShopRootController;

    /// <summary>
    /// No view model property in this class uses this controller; the only thing that creates it is
    /// the registration call in Setup.
    /// </summary>
    [InjectAttribute]
    public virtual PurchasableItemController PurchasableItemController
    {
		get
		{
			if (_PurchasableItemController == null)
				_PurchasableItemController = new PurchasableItemController { Container = Container };;
			return _PurchasableItemController;
		}
		set { _PurchasableItemController = value; }
	}
    private PurchasableItemController _PurchasableItemController;

    [InjectAttribute]
    public virtual PurchasableShipController PurchasableShipController
    {
		get
		{
			if (_PurchasableShipController == null)
				_PurchasableShipController = new PurchasableShipController { Container = Container };;
			return _PurchasableShipController;
		}
		set { _PurchasableShipController = value; }
	}
    private PurchasableShipController _PurchasableShipController;

    [InjectAttribute]
    public virtual PurchasablePowerUpController PurchasablePowerUpController
    {
		get
		{
			if (_PurchasablePowerUpController == null)
				_PurchasablePowerUpController = new PurchasablePowerUpController { Container = Container };;
			return _PurchasablePowerUpController;
		}
		set { _PurchasablePowerUpController = value; }
	}
    private PurchasablePowerUpController _PurchasablePowerUpController;

    [InjectAttribute]
    public virtual PurchasableWeaponController PurchasableWeaponController
    {
		get
		{
			if (_PurchasableWeaponController == null)
				_PurchasableWeaponController = new PurchasableWeaponController { Container = Container };;
			return _PurchasableWeaponController;
		}
		set { _PurchasableWeaponController = value; }
	}
    private PurchasableWeaponController _PurchasableWeaponController;

    [InjectAttribute]
    public virtual ShipCustomizationController ShipCustomizationController
    {
		get
		{
			if (_ShipCustomizationController == null)
				_ShipCustomizationController = new ShipCustomizationController { Container = Container };;
			return _ShipCustomizationController;
		}
		set { _ShipCustomizationController = value; }
	}
    private ShipCustomizationController _ShipCustomizationController;

    [InjectAttribute]
    public virtual EquippableWeaponController EquippableWeaponController
    {
		get
		{
			if (_EquippableWeaponController == null)
				_EquippableWeaponController = new EquippableWeaponController { Container = Container };;
			return _EquippableWeaponController;
		}
		set { _EquippableWeaponController = value; }
	}
    private EquippableWeaponController _EquippableWeaponController;

    [InjectAttribute]
    public virtual CustomizableShipController CustomizableShipController
    {
		get
		{
			if (_CustomizableShipController == null)
				_CustomizableShipController = new CustomizableShipController { Container = Container };;
			return _CustomizableShipController;
		}
		set { _CustomizableShipController = value; }
	}
    private CustomizableShipController _CustomizableShipController;

    [InjectAttribute]
    public virtual UnlockedItemController UnlockedItemController
    {
		get
		{
			if (_UnlockedItemController == null)
				_UnlockedItemController = new UnlockedItemController { Container = Container };;
			return _UnlockedItemController;
		}
		set { _UnlockedItemController = value; }
	}
    private UnlockedItemController _UnlockedItemController;

    [InjectAttribute]
    public virtual LevelsRootController LevelsRootController
    {
		get
		{
			if (_LevelsRootController == null)
				_LevelsRootController = new LevelsRootController { Container = Container };;
			return _LevelsRootController;
		}
		set { _LevelsRootController = value; }
	}
    private LevelsRootController _LevelsRootController;

    /// <summary>
    /// LevelController is created only when Setup registers it; LevelsRoot is built with
    /// LevelsRootController instead.
    /// </summary>
    [InjectAttribute]
    public virtual LevelController LevelController
    {
		get
		{
			if (_LevelController == null)
				_LevelController = new LevelController { Container = Container };;
			return _LevelController;
		}
		set { _LevelController = value; }
	}
    private LevelController _LevelController;

    [InjectAttribute]
    public virtual CrystalPackController CrystalPackController
    {
		get
		{
			if (_CrystalPackController == null)
				_CrystalPackController = new CrystalPackController { Container = Container };;
			return _CrystalPackController;
		}
		set { _CrystalPackController = value; }
	}
    private CrystalPackController _CrystalPackController;

    [InjectAttribute]
    public virtual EquippableShipController EquippableShipController
    {
		get
		{
			if (_EquippableShipController == null)
				_EquippableShipController = new EquippableShipController { Container = Container };;
			return _EquippableShipController;
		}
		set { _EquippableShipController = value; }
	}
    private EquippableShipController _EquippableShipController;

    [InjectAttribute]
    public virtual LikeItemController LikeItemController
    {
		get
		{
			if (_LikeItemController == null)
				_LikeItemController = new LikeItemController { Container = Container };;
			return _LikeItemController;
		}
		set { _LikeItemController = value; }
	}
    private LikeItemController _LikeItemController;

    [InjectAttribute]
    public virtual WatchVideoItemController WatchVideoItemController
    {
		get
		{
			if (_WatchVideoItemController == null)
				_WatchVideoItemController = new WatchVideoItemController { Container = Container };;
			return _WatchVideoItemController;
		}
		set { _WatchVideoItemController = value; }
	}
    private WatchVideoItemController _WatchVideoItemController;

    [InjectAttribute]
    public virtual PurchasableTurretController PurchasableTurretController
    {
		get
		{
			if (_PurchasableTurretController == null)
				_PurchasableTurretController = new PurchasableTurretController { Container = Container };;
			return _PurchasableTurretController;
		}
		set { _PurchasableTurretController = value; }
	}
    private PurchasableTurretController _PurchasableTurretController;

    [InjectAttribute]
    public virtual PurchasableConsumableController PurchasableConsumableController
    {
		get
		{
			if (_PurchasableConsumableController == null)
				_PurchasableConsumableController = new PurchasableConsumableController { Container = Container };;
			return _PurchasableConsumableController;
		}
		set { _PurchasableConsumableController = value; }
	}
    private PurchasableConsumableController _PurchasableConsumableController;

    [InjectAttribute]
    public virtual EquippableTurretController EquippableTurretController
    {
		get
		{
			if (_EquippableTurretController == null)
				_EquippableTurretController = new EquippableTurretController { Container = Container };;
			return _EquippableTurretController;
		}
		set { _EquippableTurretController = value; }
	}
    private EquippableTurretController _EquippableTurretController;

    [InjectAttribute]
    public virtual EquippablePowerUpController EquippablePowerUpController
    {
		get
		{
			if (_EquippablePowerUpController == null)
				_EquippablePowerUpController = new EquippablePowerUpController { Container = Container };;
			return _EquippablePowerUpController;
		}
		set { _EquippablePowerUpController = value; }
	}
    private EquippablePowerUpController _EquippablePowerUpController;

    /// <summary>
    /// Holds the scene list read by GetStartLevelScenes, and is itself assigned to the target
    /// manager when StartLevel completes.
    /// </summary>
    public TargetingSceneManagerSettings _StartLevelTransition = new TargetingSceneManagerSettings();
    /// <summary>
    /// Plays the same role for GetThePartyStarted as _StartLevelTransition does for StartLevel.
    /// </summary>
    public TargetingSceneManagerSettings _GetThePartyStartedTransition = new TargetingSceneManagerSettings();

    public MainMenuSceneManagerSettings _MainMenuSceneManagerSettings = new MainMenuSceneManagerSettings();

    /// <summary>
    /// Order matters here: every instance must exist and be registered before InjectAll, and
    /// controllers are initialized only after injection.
    /// </summary>
    public override void Setup()
    {
        // base.Setup runs before any property is read here, so whatever it prepares is in place
        // before the first lazy creation copies Container.
        base.Setup();
        // Evaluating each argument triggers lazy creation, so every view model and its controller
        // exist by the time it is registered.
        Container.RegisterViewModel<ShipCustomizationViewModel>(ShipCustomization, "ShipCustomization");
        Container.RegisterViewModel<LevelsRootViewModel>(LevelsRoot, "LevelsRoot");
        Container.RegisterViewModel<ShopRootViewModel>(ShopRoot, "ShopRoot");
        Container.RegisterViewModel<SocialPlatformRootViewModel>(SocialPlatformRoot, "SocialPlatformRoot");
        Container.RegisterViewModel<FacebookRootViewModel>(FacebookRoot, "FacebookRoot");
        Container.RegisterViewModel<MainMenuRootViewModel>(MainMenuRoot, "MainMenuRoot");
        // The six root controllers were already built by the view model reads above and are
        // reused; the remaining sixteen are created by these reads.
        Container.RegisterController<MainMenuRootController>(MainMenuRootController);
        Container.RegisterController<FacebookRootController>(FacebookRootController);
        Container.RegisterController<SocialPlatformRootController>(SocialPlatformRootController);
        Container.RegisterController<ShopRootController>(ShopRootController);
        Container.RegisterController<PurchasableItemController>(PurchasableItemController);
        Container.RegisterController<PurchasableShipController>(PurchasableShipController);
        Container.RegisterController<PurchasablePowerUpController>(PurchasablePowerUpController);
        Container.RegisterController<PurchasableWeaponController>(PurchasableWeaponController);
        Container.RegisterController<ShipCustomizationController>(ShipCustomizationController);
        Container.RegisterController<EquippableWeaponController>(EquippableWeaponController);
        Container.RegisterController<CustomizableShipController>(CustomizableShipController);
        Container.RegisterController<UnlockedItemController>(UnlockedItemController);
        Container.RegisterController<LevelsRootController>(LevelsRootController);
        Container.RegisterController<LevelController>(LevelController);
        Container.RegisterController<CrystalPackController>(CrystalPackController);
        Container.RegisterController<EquippableShipController>(EquippableShipController);
        Container.RegisterController<LikeItemController>(LikeItemController);
        Container.RegisterController<WatchVideoItemController>(WatchVideoItemController);
        Container.RegisterController<PurchasableTurretController>(PurchasableTurretController);
        Container.RegisterController<PurchasableConsumableController>(PurchasableConsumableController);
        Container.RegisterController<EquippableTurretController>(EquippableTurretController);
        Container.RegisterController<EquippablePowerUpController>(EquippablePowerUpController);
		// This runs after all twenty-eight registrations, so any injection it performs can find
		// every instance registered above.
		Container.InjectAll();
        // Each root controller gets the very view model instance that was registered under its
        // key, not a new one.
        ShipCustomizationController.Initialize(ShipCustomization);
        LevelsRootController.Initialize(LevelsRoot);
        ShopRootController.Initialize(ShopRoot);
        SocialPlatformRootController.Initialize(SocialPlatformRoot);
        FacebookRootController.Initialize(FacebookRoot);
        MainMenuRootController.Initialize(MainMenuRoot);
    }

    /// <summary>
    /// The default body is empty, so overriding this is the way to act on the new manager after its
    /// settings have been assigned.
    /// </summary>
    public virtual void StartLevelTransitionComplete(TargetingSceneManager sceneManager)
    {
    }

    /// <summary>
    /// An override can change which scenes load; if _Scenes is null, the ToArray call in StartLevel
    /// throws ArgumentNullException.
    /// </summary>
    public virtual IEnumerable<string> GetStartLevelScenes()
    {
		return _StartLevelTransition._Scenes;
    }

    /// <summary>
    /// The callback runs with the new TargetingSceneManager; it assigns the settings before calling
    /// the hook, so the hook already sees them.
    /// </summary>
    public virtual void StartLevel()
    {
        // The scene names are gathered when StartLevel is called, not when the callback runs, so
        // later edits to _Scenes do not affect a transition already started.
        GameManager.TransitionLevel<TargetingSceneManager>((container) =>
        {
			container._TargetingSceneManagerSettings = this._StartLevelTransition;
			StartLevelTransitionComplete(container);
        }, GetStartLevelScenes().ToArray());
    }

    /// <summary>
    /// The default body is empty; override this to act on the TargetingSceneManager that
    /// GetThePartyStarted moves to.
    /// </summary>
    public virtual void GetThePartyStartedTransitionComplete(TargetingSceneManager sceneManager)
    {
    }

    /// <summary>
    /// Returns _GetThePartyStartedTransition._Scenes unchanged; a null list makes
    /// GetThePartyStarted throw at ToArray.
    /// </summary>
    public virtual IEnumerable<string> GetGetThePartyStartedScenes()
    {
		return _GetThePartyStartedTransition._Scenes;
    }

    /// <summary>
    /// Works like StartLevel, but uses _GetThePartyStartedTransition and its own completion hook.
    /// </summary>
    public virtual void GetThePartyStarted()
    {
        GameManager.TransitionLevel<TargetingSceneManager>((container) =>
        {
			// Only the settings assignment distinguishes this target manager from the one that
			// StartLevel produces.
			container._TargetingSceneManagerSettings = this._GetThePartyStartedTransition;
			GetThePartyStartedTransitionComplete(container);
        }, GetGetThePartyStartedScenes().ToArray());
    }

    /// <summary>
    /// Initialize relies on MainMenuRoot being the instance built and registered in Setup, so the
    /// view bound to it raises the events that are subscribed to here.
    /// </summary>
    public override void Initialize()
    {
		base.Initialize();
		// The emitted value is ignored; every emission starts a new transition, so two quick
		// emissions start two transitions. DisposeWith ties the subscription to this GameObject's
		// lifetime.
		MainMenuRoot.StartLevel.Subscribe((_) => StartLevel()).DisposeWith(gameObject);
		// Same pattern for GetThePartyStarted: each emission calls GetThePartyStarted, and the
		// subscription ends when the GameObject is destroyed.
		MainMenuRoot.GetThePartyStarted.Subscribe((_) => GetThePartyStarted()).DisposeWith(gameObject);
	}

}
