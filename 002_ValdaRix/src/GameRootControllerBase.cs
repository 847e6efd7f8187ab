/// <summary>
/// Base for the game root controller. Every command has an empty virtual handler here; the flow
/// itself (the GameState moves) is done by the commands' triggers, see GameRootViewModelBase.
/// </summary>
public abstract class GameRootControllerBase : Controller
{
    /// <summary>
    /// Filled in by dependency injection under the name "GameRoot", the same identifier
    /// GameRootViewBase uses by default; the handlers below also receive the root as a parameter.
    /// </summary>
    [Inject("GameRoot")]
    public GameRootViewModel GameRoot { get; set; }

    /// <summary>
    /// Injected under "SocialPlatformRoot"; no method in this base reads it, so it is there for
    /// subclasses.
    /// </summary>
    [Inject("SocialPlatformRoot")]
    public SocialPlatformRootViewModel SocialPlatformRoot { get; set; }

    public override ViewModel CreateEmpty()
    {
        // Builds the model with this controller and true for the initialize flag, the (controller,
        // initialize) constructor shape other view models such as ForceFieldPowerUpViewModel
        // share.
        return new GameRootViewModel(this, true);
    }

    public virtual GameRootViewModel CreateGameRoot()
    {
        // The cast relies on Create yielding a GameRootViewModel, the type CreateEmpty returns;
        // any other type throws InvalidCastException.
        return (GameRootViewModel)Create();
    }

    public override void Initialize(ViewModel viewModel)
    {
        // Narrows the generic hook to the typed InitializeGameRoot that each concrete controller
        // must implement; a view model of another type throws InvalidCastException here.
        InitializeGameRoot((GameRootViewModel)viewModel);
    }

    public abstract void InitializeGameRoot(GameRootViewModel gameRoot);

    /// <summary>
    /// From here down each command handler is empty in this base, so a command does nothing until a
    /// subclass overrides it.
    /// </summary>
    public virtual void StartGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void CompleteLevel(GameRootViewModel gameRoot)
    {
    }

    public virtual void LoseGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void StartCountdown(GameRootViewModel gameRoot)
    {
    }

    public virtual void RestartGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void InitGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void PauseGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void ResumeGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void QuitGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void WinGame(GameRootViewModel gameRoot)
    {
    }

    public virtual void ShowUnlockedItems(GameRootViewModel gameRoot)
    {
    }

    /// <summary>
    /// numberOfPlayers is the int sent with the command, as in
    /// GameRootViewBase.ExecuteSpawnPlayers.
    /// </summary>
    public virtual void SpawnPlayers(GameRootViewModel gameRoot, int numberOfPlayers)
    {
    }

    public virtual void SpawnEnemy(GameRootViewModel gameRoot)
    {
    }

    public virtual void SpawnRandomPowerUp(GameRootViewModel gameRoot)
    {
    }

    /// <summary>
    /// weaponKey is the joystick button sent with the charge command; release below takes the same
    /// kind of argument.
    /// </summary>
    public virtual void MakeSinglePlayerCharge(GameRootViewModel gameRoot, JoystickButton weaponKey)
    {
    }

    public virtual void MakeSinglePlayerRelease(GameRootViewModel gameRoot, JoystickButton weaponKey)
    {
    }

    public virtual void StartNextLevel(GameRootViewModel gameRoot)
    {
    }

    public virtual void StartLevel(GameRootViewModel gameRoot, int newLevelNumber)
    {
    }

    public virtual void SpawnPowerUp(GameRootViewModel gameRoot, int powerUpCode)
    {
    }

    /// <summary>
    /// player is the view model passed with the command, as in ExecuteSpawnTurret.
    /// </summary>
    public virtual void SpawnTurret(GameRootViewModel gameRoot, PlayerViewModel player)
    {
    }
}
