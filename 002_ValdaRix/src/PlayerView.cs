/*
 * Drives one player's ship: it takes movement from a hardware joystick or the on-screen virtual
 * joystick, and turns joystick buttons into weapon charge and release commands on the Player view
 * model. On death it shakes the camera, spawns a pooled explosion, plays a sound, and returns both
 * the ship and its tag to the pool. A floating tag above the ship shows the player's number and
 * colour. The tag is created on enable or when the player number changes, and it follows the ship
 * each fixed update until either of them is gone.
 */
using System;
using System.Linq;
using Invert.Core.GraphDesigner.Unity;
using Invert.StateMachine;
using Invert.uFrame;
using Invert.uFrame.MVVM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NodeCanvas.Tasks.Actions;
using ValdaRix;
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;
using UnityEngine.UI;


public class PlayerView : PlayerViewViewBase
{

    private bool isUsingJoystick;
    private IDisposable frameUpdate;
    protected GameRootView gameRootView;

    public PlayerView()
    {

    }


    protected Vector3 KeyboardMovement
    {
        get
        {
            // Always zero, so MovementDirection comes from the joystick source alone.
            return Vector3.zero;
        }
    }

    public GameRootView GameRootView
    {
        // Looked up in the parents once and cached in gameRootView on the first access.
        get { return gameRootView ?? (gameRootView = GetComponentInParent<GameRootView>()); }
    }

    public Transform PlayerTag { get; private set; }

    public override void Start()
    {
        base.Start();
        // Read once at Start, so a joystick connected later is not picked up by this view. Input
        // is polled only while the ship is active (not dead and pooled), and no more once the
        // object is destroyed.
        isUsingJoystick = JoystickManager.AreJoysticksExistAndConfigured;
        if (isUsingJoystick)
            this.UpdateAsObservable().Subscribe(_ => { CheckForInput(); }).DisposeWith(gameObject);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if (isActiveAndEnabled) ShowPlayerTag();
    }

    public void OnShowAnimationEnded()
    {
        base.OnShowAnimationEnded();
    }


    protected override Vector3 MovementDirection
    {
        get
        {
            // The choice rests on the flag read at Start: without configured joysticks the virtual
            // joystick's Angle is used, otherwise this player's left stick.
            return KeyboardMovement + (!isUsingJoystick ?
                       GameRootView.VirtualJoystick.Angle : JoystickMovement);
        }
    }

    /// <summary>
    /// Polled every frame while the ship is active, and only when joysticks were configured at
    /// Start.
    /// </summary>
    protected void CheckForInput()
    {
        // Every weapon button clicked this frame charges the weapon with that button.
        foreach (
            var joystickButton in
                JoystickManager.WeaponButtons.Where(
                    joystickButton =>
                        JoystickManager.IsJoystickButtonPressed(Player.PlayerNumber, joystickButton, PressType.Click)))
        {
            Player.ChargeWeapon.Execute(joystickButton);
        }
        // Bottom charges on every frame it is held. Because of the else-if, release is only
        // checked on a frame where it is not held, which then fires ReleaseWeapon once.
        if (JoystickManager.IsJoystickButtonPressed(Player.PlayerNumber, JoystickButton.Bottom,
            PressType.PressAndHold))
        {
            Player.ChargeWeapon.Execute(JoystickButton.Bottom);
        }
        else if (JoystickManager.IsJoystickButtonPressed(Player.PlayerNumber, JoystickButton.Bottom, PressType.Release))
        {
            Player.ReleaseWeapon.Execute(JoystickButton.Bottom);
        }

        // The right shoulder passes JoystickButton.Bottom rather than itself, so it charges and
        // releases the same weapon as the Bottom button.
        if (JoystickManager.IsJoystickButtonPressed(Player.PlayerNumber, JoystickButton.TopRightShoulder,
            PressType.PressAndHold))
        {
            Player.ChargeWeapon.Execute(JoystickButton.Bottom);
        }
        else if (JoystickManager.IsJoystickButtonPressed(Player.PlayerNumber, JoystickButton.TopRightShoulder,
            PressType.Release))
        {
            Player.ReleaseWeapon.Execute(JoystickButton.Bottom);
        }
    }

    public override void OnDead()
    {
        base.OnDead();
        Camera.main.gameObject.Shake(GameManager.Instance);
        // The explosion is spawned at the ship's position before the ship is pooled.
        ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("PlayerExplosion", null, ThisTransform.position);
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.PlayerExplosion, true);
        ObjectPooler.Instance.PoolObject(gameObject);
        // The tag is a separate pooled object, so it has to be pooled here as well or it would
        // stay in the scene.
        PoolPlayerTag();
    }

    public override void PlayerNumberChanged(int playerNumber)
    {
        base.PlayerNumberChanged(playerNumber);
        ShowPlayerTag();
    }

    private void ShowPlayerTag()
    {
        // A non-null PlayerTag means a tag already exists, so repeated enables or number changes
        // do not spawn duplicates. Player number 0 gets no tag.
        if (!PlayerTag && gameObject && gameObject.activeSelf && isActiveAndEnabled && Player.PlayerNumber != 0)
        {
            PlayerTag = ObjectPooler.Instance.InstantiateOrGetPooledObject("PlayerTag").transform;
            var playerLabelText = (PlayerTag).GetComponent<TextMesh>();
            // With at most one joystick only the marker is shown. With more, player 2 gets "2" on
            // a line above the marker.
            var numberPrefix = (JoystickManager.NumberOfJoysticks <= 1) ? string.Empty : Player.PlayerNumber + "\n";
            playerLabelText.text = numberPrefix + "▼";
            playerLabelText.color = Player.PlayerColor;
            // For example, a collider radius of 0.4 places the tag 0.7 units above the ship, with
            // z set to -0.1.
            var offset = Vector3.up * (Collider.radius * 1.75f);
            offset.z = -.1f;
            // The subscription ends with whichever of the tag, the ship or the Player goes first.
            // It is also kept in frameUpdate so SetPlayerLabelPosition can stop it early.
            frameUpdate = Observable.EveryFixedUpdate().Subscribe(_ => { SetPlayerLabelPosition(offset); })
                .DisposeWith(PlayerTag.gameObject)
                .DisposeWith(gameObject)
                .DisposeWith(Player);
        }
    }

    private void PoolPlayerTag()
    {
        if (PlayerTag && PlayerTag.gameObject)
        {
            ObjectPooler.Instance.PoolObject(PlayerTag.gameObject);
            // Cleared so that ShowPlayerTag's guard lets a new tag be created on the next enable.
            PlayerTag = null;
        }
    }

    private void SetPlayerLabelPosition(Vector3 offset)
    {
        if (ThisTransform && PlayerTag && PlayerTag.gameObject)
        {
            PlayerTag.position = ThisTransform.position + offset;
        }
        else
        {
            // Reached once PoolPlayerTag has nulled the tag or the ship is destroyed, so the
            // per-frame follow stops by itself.
            if (frameUpdate != null)
            {
                frameUpdate.Dispose();
                frameUpdate = null;
            }
        }

    }

    public Vector3 JoystickMovement
    {
        get
        {
            // z stays zero; X and Y come from this player's left stick.
            return new Vector3(
                JoystickManager.GetJoystickLeftInput(JoystickAxis.X, Player.PlayerNumber),
                JoystickManager.GetJoystickLeftInput(JoystickAxis.Y, Player.PlayerNumber));
        }
    }
}
