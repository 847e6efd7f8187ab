/*
 * Main in-game view that reacts to game-root changes. It switches control GUI sets, shows one
 * overlay per game state, picks the skybox per level and spawns players, enemies, power-ups and
 * turrets at screen positions. It also keeps a kills label for each player and drives replay
 * recording from the state callbacks. Overlays go through SetPauseViewState, which calls Show or
 * Hide only when the view's active flag changes. Every recording call checks isReplaysEnabled,
 * which InitRecording sets once at Start. The currency label is bound only after game data
 * arrives.
 */
using Invert.MVP;
using InvertGames.GameSystem;
using ValdaRix;
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Invert.StateMachine;
using UniRx;

/// <summary>
/// Extends the GameRootView to provide extended behaviour.
/// </summary>
public class GameRootView : GameRootViewViewBase
{
    /// <summary>
    /// Set once in InitRecording from whether joysticks are configured. Subclasses can read it.
    /// </summary>
    protected bool isReplaysEnabled;

    public GameObject[] VirtualJoystickGUI;
    public GameObject[] GamePadGUI;
    public Text CurrencyLabel;
    public CountdownView CountdownView;
    public PauseMenuView PauseMenuView;
    public PauseMenuView GameOverView;
    public PauseMenuView GameWonView;
    public PauseMenuView UnlockView;

    public VerticalLayoutGroup PlayerKills;

    public Material[] SkyBoxes;

    public override void ControlTypeChanged(ControlType controlType)
    {
        base.ControlTypeChanged(controlType);
        // First every GUI set that does not match the new type is turned off, then the switch
        // turns on the matching set and sets VirtualJoystick.IsActive. Any other control type
        // leaves both sets off and IsActive unchanged.
        if (controlType != ControlType.VirtualJoystick)
        {
            foreach (var virtualJoystickGame in VirtualJoystickGUI)
            {
                virtualJoystickGame.SetActive(false);
            }
        }

        if (controlType != ControlType.GamePad)
        {
            foreach (var gamePadGame in GamePadGUI)
            {
                gamePadGame.SetActive(false);
            }
        }

        switch (controlType)
        {
            case ControlType.VirtualJoystick:
                foreach (var virtualJoystick in VirtualJoystickGUI)
                {
                    virtualJoystick.SetActive(true);
                }
                VirtualJoystick.IsActive = true;
                break;
            case ControlType.GamePad:
                foreach (var gamePad in GamePadGUI)
                {
                    gamePad.SetActive(true);
                }
                VirtualJoystick.IsActive = false;
                break;
        }
    }

    public override void GameStateChanged(State state)
    {
        base.GameStateChanged(state);
        CountdownView.gameObject.SetActive(state is Countdown);
        SetPauseViewState(PauseMenuView, state is Paused);
        SetPauseViewState(GameOverView, state is GameOver);
        SetPauseViewState(GameWonView, state is GameWon);
        // The unlock view is shown whenever unlocked items remain, whatever the state. It is
        // hidden only by UnlockedItemsRemoved once the count reaches zero.
        if (GameRoot.UnlockedItems.Count > 0)
        {
            SetPauseViewState(UnlockView, true);
        }
    }


    private void SetPauseViewState(PauseMenuView pauseView, bool isShow)
    {
        if (isShow)
        {
            // The activeSelf checks mean that Show runs only for a view that was inactive and Hide
            // only for one that is active, so repeated state events do not replay the animations.
            if (!pauseView.gameObject.activeSelf)
            {
                pauseView.gameObject.SetActive(true);
                pauseView.Show();
            }
        }
        else
        {
            if (pauseView.gameObject.activeSelf)
            {
                pauseView.Hide();
            }
        }
    }

    public override void OnGameInit()
    {
        base.OnGameInit();
        RemovePlayerKillsLabels();
    }

    public override void OnCountdown()
    {
        base.OnCountdown();
        // Both the countdown and the playing callbacks call StartRecording. It starts a new
        // recording or resumes a paused one, so the second call does not restart it.
        StartRecording();
    }

    public override void OnPlaying()
    {
        base.OnPlaying();
        StartRecording();
    }

    public override void OnGameOver()
    {
        base.OnGameOver();
        StopRecording();
        RemovePlayerKillsLabels();
    }

    public override void OnPaused()
    {
        base.OnPaused();
        PauseRecording();
    }

    public override void CurrentLevelChanged(LevelViewModel level)
    {
        base.CurrentLevelChanged(level);
        // A null level or a level number of 0 or below leaves the skybox as it is.
        if ((level != null)&& (level.LevelNumber > 0))
        {
            // Every three levels share a skybox, cycling through the array. Levels 1–3 use index 0
            // and levels 4–6 use index 1. With 4 skyboxes, level 13 gives (12/3)%4 = 0.
            int matIndex = ((level.LevelNumber - 1) / 3) % SkyBoxes.Length;
            RenderSettings.skybox = SkyBoxes[matIndex];
        }
    }

    public override void UnlockedItemsAdded(UnlockedItemViewModel item)
    {
        base.UnlockedItemsAdded(item);
        if (!UnlockView.gameObject.activeSelf)
        {
            SetPauseViewState(UnlockView, true);
        }
    }

    public override void UnlockedItemsRemoved(UnlockedItemViewModel item)
    {
        base.UnlockedItemsRemoved(item);
        if (GameRoot.UnlockedItems.Count == 0)
        {
            SetPauseViewState(UnlockView, false);
        }
    }

    public override ViewBase CreatePlayersView(PlayerViewModel item)
    {
        // Each Respawn command fetches or instantiates the player's view again. The binding is
        // disposed along with the player model.
        item.BindCommandExecuted(item.Respawn, () =>
        {
            _PlayersContainer.InstantiateViewOrGetFromPool(item);
        }).DisposeWith(item);
        CreatePlayerKillsRow(item);
        return PositionItem(_PlayersContainer.InstantiateViewOrGetFromPool(item));
    }

    private void CreatePlayerKillsRow(PlayerViewModel player)
    {
        // The label is taken from the pool and parented without keeping its world position, tinted
        // with the player's colour. It is updated on every kills change, for example "Player
        // 2:\t5".
        GameObject playerKills = ObjectPooler.Instance.InstantiateOrGetPooledObject("PlayerKillsLabel");
        playerKills.transform.SetParent(PlayerKills.transform, false);
        var playerKillsLabel = playerKills.GetComponent<Text>();
        playerKillsLabel.color = player.PlayerColor;
        player.BindProperty(player.KillsProperty, kills =>
        {
            playerKillsLabel.text = string.Format("Player {0}:\t{1}", player.PlayerNumber, kills);
        }).DisposeWith(player);
    }

    public override ViewBase CreateEnemiesView(EnemyViewModel item)
    {
        return PositionItem(_EnemiesContainer.InstantiateViewOrGetFromPool(item));
    }

    public override ViewBase CreatePowerUpsView(PowerUpViewModel item)
    {
        return PositionItem(_PowerUpsContainer.InstantiateViewOrGetFromPool(item));
    }

    public override void PowerUpsRemoved(ViewBase item)
    {
        // Removed power-up views go back to the pool under "PowerUps". Enemies and turrets are
        // destroyed, and player views are left in place.
        ObjectPooler.Instance.PoolObject(item.gameObject, "PowerUps");
    }

    public override void PlayersRemoved(ViewBase item)
    {
    }

    public override void EnemiesRemoved(ViewBase item)
    {
        Destroy(item.gameObject);
    }

    public override ViewBase CreateTurretsView(TurretViewModel item)
    {
        return PositionItem(_TurretsContainer.InstantiateViewOrGetFromPool(item));
    }

    public override void TurretsRemoved(ViewBase item)
    {
        Destroy(item.gameObject);
    }

    public override void Start()
    {
        base.Start();

        // Configured joysticks force gamepad control before the pause-input check below is
        // decided.
        if (JoystickManager.AreJoysticksExistAndConfigured)
        {
            GameRoot.ControlType = ControlType.GamePad;
        }

        if (GameRoot.ControlType == ControlType.GamePad || Application.isEditor)
        {
            // The per-frame pause check runs only for gamepad control or in the editor. It is
            // disposed when the control type changes.
            Observable.EveryUpdate().Subscribe(_ => CheckPauseInput()).DisposeWhenChanged(GameRoot.ControlTypeProperty);
        }

        ThisObvador.Instance.DoWhenGotGameData(this, _ =>
        {
            ThisObvador.Instance.SubscribeToCurrencyChange(CurrencyLabel, UpdateCurrencyLabel);
            UpdateCurrencyLabel();
        });
        InitRecording();
    }

    public void OnApplicationPause(bool pause)
    {
        // Sending the app to the background during play pauses the game.
        if (pause && (GameRoot.GameState is Playing))
        {
            GameRoot.PauseGame.Execute();
        }
    }

    private void UpdateCurrencyLabel()
    {
        if (CurrencyLabel)
        {
            CurrencyLabel.text = ThisObvador.Instance.CurrencyBalance.ToString("N0");
        }
    }

    private void CheckPauseInput()
    {
        if (GameRoot.GameState is Playing)
        {
            // Escape always pauses. Under gamepad control, a right-stick click from any gamepad
            // pauses too.
            if (Input.GetKeyDown(KeyCode.Escape)
                || ((GameRoot.ControlType == ControlType.GamePad) && JoystickManager.IsAnyonePressingButton(JoystickButton.RightStick, PressType.Click)))
            {
                GameRoot.PauseGame.Execute();
            }
        }
    }

    private ViewBase PositionItem(ViewBase view)
    {
        // Non-player views, and player views when more than one joystick is connected, get a
        // random position. A lone player starts at the origin.
        if (!(view is PlayerView) || JoystickManager.NumberOfJoysticks > 1)
        {
            Vector2 screenDimensions = new Vector2(Camera.main.pixelWidth, Camera.main.pixelHeight);
            // Positions are chosen inside the middle 80% of the screen. For example, a 1920-pixel
            // width gives x in [192, 1728].
            float screenX = Random.Range(screenDimensions.x * 0.1f, screenDimensions.x * 0.9f);
            float screenY = Random.Range(screenDimensions.y * 0.1f, screenDimensions.y * 0.9f);
            Vector3 positioon = Camera.main.ScreenToWorldPoint(new Vector3(screenX, screenY));
            // The depth is forced to 0 so every spawned item lies on the z = 0 plane.
            positioon.z = 0f;
            view.transform.position = positioon;
        }
        else
        {
            view.transform.position = Vector3.zero;
        }

        return view;
    }

    private void RemovePlayerKillsLabels()
    {
        // Every child of the kills layout goes back to the pool, which clears all player rows.
        foreach (GameObject childrenObjet in PlayerKills.gameObject.GetChildrenObjets())
        {
            ObjectPooler.Instance.PoolObject(childrenObjet);
        }
    }

    private void InitRecording()
    {
        isReplaysEnabled = JoystickManager.AreJoysticksExistAndConfigured;
        if (isReplaysEnabled)
        {
            Everyplay.SetDisableSingleCoreDevices(true);
            Everyplay.SetMaxRecordingMinutesLength(1);
            Everyplay.SetLowMemoryDevice(false);
            // If Start runs when the countdown or play has already begun, recording starts here,
            // because those state callbacks have already fired.
            if (GameRoot.GameState is Countdown || GameRoot.GameState is Playing)
            {
                StartRecording();
            }
        }
    }

    private void StartRecording()
    {
        if (isReplaysEnabled)
        {
            if (!Everyplay.IsRecording())
            {
                Everyplay.StartRecording();
            }
            else if (Everyplay.IsPaused())
            {
                Everyplay.ResumeRecording();
            }
        }
    }

    private void StopRecording()
    {
        if (isReplaysEnabled)
        {
            Everyplay.StopRecording();
            // The level number is attached to the recording after it stops.
            Everyplay.SetMetadata("level_number", GameRoot.CurrentLevelNumber);
        }
    }

    private void PauseRecording()
    {
        if (isReplaysEnabled)
        {
            // Pausing only happens while a recording is running.
            if (Everyplay.IsRecording())
            {
                Everyplay.PauseRecording();
            }
        }
    }
}
