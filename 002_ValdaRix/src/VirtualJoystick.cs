/*
 * Exposes the on-screen joystick's direction as a reactive Angle property and forwards game-level
 * commands to the view's GameRootViewModel. Turning IsActive on calls Init, which shows the
 * handle's parent and routes the handle's Moved callback into AngleProperty; turning it off stops
 * coroutines on both joystick parts before both are hidden.
 */
using UnityEngine;

using Invert.StateMachine;


public class VirtualJoystick : ViewComponent
{
    [SerializeField] UIJoystick JoystickContainer;
    [SerializeField] UIJoystick JoystickHandle;

    /// <summary>
    /// Created lazily by AngleProperty, so Angle never reads a null property.
    /// </summary>
    private P<Vector3> angle;

    public P<Vector3> AngleProperty
    {
        get { return angle ?? (angle = new P<Vector3>()); }
    }

    public Vector3 Angle
    {
        get { return AngleProperty.Value; }
        set { AngleProperty.Value = value; }
    }

    public bool IsActive
    {
        // True only when both the handle and the container objects are themselves active; inactive
        // parents are not considered.
        get { return JoystickHandle.gameObject.activeSelf && JoystickContainer.gameObject.activeSelf; }
        set
        {
            if (value)
            {
                Init();
            }
            else
            {
                JoystickHandle.StopAllCoroutines();
                JoystickContainer.StopAllCoroutines();
            }

            // Both objects follow the value whichever branch ran, so after Init the handle's
            // parent, handle and container are all active.
            JoystickHandle.gameObject.SetActive(value);
            JoystickContainer.gameObject.SetActive(value);
        }
    }

    private void Init()
    {
        JoystickHandle.transform.parent.gameObject.SetActive(true);

        // Plain assignment replaces any earlier Moved handler, so repeated activation does not
        // stack handlers from this class.
        JoystickHandle.Moved = vector3 => { AngleProperty.Value = vector3; };
    }

    public virtual GameRootViewModel GameRoot
    {
        // Explicit cast: throws when the view's model is not a GameRootViewModel.
        get { return (GameRootViewModel)View.ViewModelObject; }
    }

    public virtual void ExecuteStartGame()
    {
        // Each Execute method hands one GameRoot command, plus its argument where there is one, to
        // View.ExecuteCommand.
        View.ExecuteCommand(GameRoot.StartGame);
    }

    public virtual void ExecuteCompleteLevel()
    {
        View.ExecuteCommand(GameRoot.CompleteLevel);
    }

    public virtual void ExecuteLoseGame()
    {
        View.ExecuteCommand(GameRoot.LoseGame);
    }

    public virtual void ExecuteStartCountdown()
    {
        View.ExecuteCommand(GameRoot.StartCountdown);
    }

    public virtual void ExecuteRestartGame()
    {
        View.ExecuteCommand(GameRoot.RestartGame);
    }

    public virtual void ExecuteInitGame()
    {
        View.ExecuteCommand(GameRoot.InitGame);
    }

    public virtual void ExecutePauseGame()
    {
        View.ExecuteCommand(GameRoot.PauseGame);
    }

    public virtual void ExecuteResumeGame()
    {
        View.ExecuteCommand(GameRoot.ResumeGame);
    }

    public virtual void ExecuteQuitGame()
    {
        View.ExecuteCommand(GameRoot.QuitGame);
    }

    public virtual void ExecuteWinGame()
    {
        View.ExecuteCommand(GameRoot.WinGame);
    }

    public virtual void ExecuteShowUnlockedItems()
    {
        View.ExecuteCommand(GameRoot.ShowUnlockedItems);
    }

    public virtual void ExecuteSpawnPlayers(int arg)
    {
        // The generic overload carries the typed argument, here an int, along with the command.
        View.ExecuteCommand<int>(GameRoot.SpawnPlayers, arg);
    }

    public virtual void ExecuteSpawnEnemy()
    {
        View.ExecuteCommand(GameRoot.SpawnEnemy);
    }

    public virtual void ExecuteSpawnRandomPowerUp()
    {
        View.ExecuteCommand(GameRoot.SpawnRandomPowerUp);
    }

    public virtual void ExecuteMakeSinglePlayerCharge(JoystickButton arg)
    {
        View.ExecuteCommand<JoystickButton>(GameRoot.MakeSinglePlayerCharge, arg);
    }

    public virtual void ExecuteMakeSinglePlayerRelease(JoystickButton arg)
    {
        View.ExecuteCommand<JoystickButton>(GameRoot.MakeSinglePlayerRelease, arg);
    }

    public virtual void ExecuteStartNextLevel()
    {
        View.ExecuteCommand(GameRoot.StartNextLevel);
    }

    public virtual void ExecuteStartLevel(int arg)
    {
        View.ExecuteCommand<int>(GameRoot.StartLevel, arg);
    }

    public virtual void ExecuteSpawnPowerUp(int arg)
    {
        View.ExecuteCommand<int>(GameRoot.SpawnPowerUp, arg);
    }

    public virtual void ExecuteSpawnTurret(PlayerViewModel player)
    {
        View.ExecuteCommand<PlayerViewModel>(GameRoot.SpawnTurret, player);
    }
}
