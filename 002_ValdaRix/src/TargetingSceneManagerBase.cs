/*
 * Sets up the targeting scene. It lazily creates a GameRoot view model and one controller per
 * gameplay type, registers them all in the scene container, injects dependencies and then
 * initializes GameRoot. It then listens for GameRoot's QuitGame signal and answers with a
 * transition to the main menu scene manager. Each lazy property builds its object on first read; a
 * setter replaces it, and assigning null makes the next read build a new one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class TargetingSceneManagerBase : SceneManager
{
    private GameRootViewModel _GameRoot;

    private GameRootController _GameRootController;

    private TargeterController _TargeterController;

    private PlayerController _PlayerController;

    private EnemyController _EnemyController;

    private LevelController _LevelController;

    private CrystalController _CrystalController;

    private SocialInteractionsController _SocialInteractionsController;

    private TurretController _TurretController;

    /// <summary>
    /// Holds the settings handed to the main menu manager on quit; its _Scenes supply the scene
    /// names QuitGame loads. The field is created inline, so it is non-null unless the public field
    /// is reassigned.
    /// </summary>
    public MainMenuSceneManagerSettings _QuitGameTransition = new MainMenuSceneManagerSettings();

    public TargetingSceneManagerSettings _TargetingSceneManagerSettings = new TargetingSceneManagerSettings();

    [Inject("GameRoot")]
    public virtual GameRootViewModel GameRoot
    {
        get
        {
            if (_GameRoot == null)
            {
                // Reading GameRootController here may itself create that controller, so the first
                // GameRoot read can build both. The instance is keyed "GameRoot", the same key
                // that Setup registers and the Inject attributes request.
                _GameRoot = CreateInstanceViewModel<GameRootViewModel>(GameRootController, "GameRoot");
            }
            return _GameRoot;
        }
        set
        {
            _GameRoot = value;
        }
    }

    [Inject]
    public virtual GameRootController GameRootController
    {
        get
        {
            if (_GameRootController == null)
            {
                _GameRootController = new GameRootController ();
				// The controller takes the Container reference that is current at first read, so a
				// later change to Container does not reach a controller that is already built.
				_GameRootController.Container = Container;
            }
            return _GameRootController;
        }
        set
        {
            _GameRootController = value;
        }
    }

    [Inject]
    public virtual TargeterController TargeterController
	{
		get
		{
			if (_TargeterController == null)
			{	
			    _TargeterController = new TargeterController ();
				_TargeterController.Container = Container;
			}
            return _TargeterController;
        }
        set
        {
            _TargeterController = value;
        }
    }

    [Inject]
    public virtual PlayerController PlayerController
	{
		get
		{
			if (_PlayerController == null)
			{	
			    _PlayerController = new PlayerController ();
				_PlayerController.Container = Container;
			}
            return _PlayerController;
        }
        set
        {
            _PlayerController = value;
        }
    }

    [Inject]
    public virtual EnemyController EnemyController
	{
		get
		{
			if (_EnemyController == null)
			{	
			    _EnemyController = new EnemyController ();
				_EnemyController.Container = Container;
			}
            return _EnemyController;
        }
        set
        {
            _EnemyController = value;
        }
    }

    [Inject]
    public virtual LevelController LevelController
	{
		get
		{
			if (_LevelController == null)
			{	
			    _LevelController = new LevelController ();
				_LevelController.Container = Container;
			}
            return _LevelController;
        }
        set
        {
            _LevelController = value;
        }
    }

    [Inject]
    public virtual CrystalController CrystalController
	{
		get
		{
			if (_CrystalController == null)
			{	
			    _CrystalController = new CrystalController ();
				_CrystalController.Container = Container;
			}
            return _CrystalController;
        }
        set
        {
            _CrystalController = value;
        }
    }

    [Inject]
    public virtual SocialInteractionsController SocialInteractionsController
	{
		get
		{
			if (_SocialInteractionsController == null)
			{	
			    _SocialInteractionsController = new SocialInteractionsController ();
				_SocialInteractionsController.Container = Container;
			}
            return _SocialInteractionsController;
        }
        set
        {
            _SocialInteractionsController = value;
        }
    }

    [Inject]
    public virtual TurretController TurretController
	{
		get
		{
			if (_TurretController == null)
			{	
			    _TurretController = new TurretController ();
				_TurretController.Container = Container;
			}
            return _TurretController;
        }
        set
        {
            _TurretController = value;
        }
    }

    public override void Setup()
    {
        // base.Setup runs first. Each property read below forces lazy creation, so every object
        // exists before it is registered.
        base.Setup();
        Container.RegisterViewModel(GameRoot, "GameRoot");
        Container.RegisterController(GameRootController);
        Container.RegisterController(TargeterController);
        Container.RegisterController(PlayerController);
        Container.RegisterController(EnemyController);
        Container.RegisterController(LevelController);
        Container.RegisterController(CrystalController);
        Container.RegisterController(SocialInteractionsController);
        Container.RegisterController(TurretController);

        // InjectAll follows every registration so that each registered object is available when
        // Inject properties are filled.
        Container.InjectAll();
        // GameRoot is initialized last, after its controller's injected properties have been
        // filled.
        GameRootController.Initialize(GameRoot);
    }

    /// <summary>
    /// Empty hook that runs after the main menu manager has received the quit settings.
    /// </summary>
    public virtual void QuitGameTransitionComplete(MainMenuSceneManager sceneManager)
	{
	}

	public virtual IEnumerable<string> GetQuitGameScenes()
	{
		// QuitGame copies these names with ToArray, which throws ArgumentNullException if the
		// sequence is null.
		return _QuitGameTransition._Scenes;
	}

	public virtual void QuitGame()
	{

		// The callback receives the new MainMenuSceneManager. It sets that manager's settings
		// first and only then calls QuitGameTransitionComplete, so an override of the hook sees
		// the settings already in place.
		GameManager.TransitionLevel<MainMenuSceneManager>((MainMenuSceneManager container) => {
			container._MainMenuSceneManagerSettings = _QuitGameTransition;

			QuitGameTransitionComplete(container);

        }, GetQuitGameScenes().ToArray());
	}

    public override void Initialize()
    {
        base.Initialize();
        // Each QuitGame emission starts QuitGame and the Unit payload is ignored. The subscription
        // is passed to DisposeWith with this component's gameObject.
        GameRoot.QuitGame.Subscribe((UniRx.Unit _) => {
        	QuitGame();
        }).DisposeWith(gameObject);
    }
}
