// The scene table's game scene: the level played, alone or in party mode.
using System.Collections;
using uFrame.MVVM;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void BuildTargeting(bool isPartyMode)
    {
        Common();
        ShipPrefabs();
        PowerUps();
        // Started by itself (not by the menu's transition), the scene plays what the menu's Play would: level 1, or no level in party mode.
        Add<TargetingSceneManager>("SceneManager", null, m => { m._QuitGameTransition._Scenes = new[] { MainMenu }; m._TargetingSceneManagerSettings.LevelNumber = isPartyMode ? 0 : 1; });

        // The game root binds first, so the shared GameRoot model takes its inspector values.
        // The party scene's match ends at 10 kills or after 3 minutes.
        var root = Add<GameRootView>("GameRoot", null, r => { r._IsPartyMode = isPartyMode; r._ControlType = ControlType.VirtualJoystick; r._PartyModeKillLimit = 10; r._PartyModeTimeLimit = 180; });
        root._PlayersContainer = Object("Players", root.transform).transform;
        root._EnemiesContainer = Object("Enemies", root.transform).transform;
        root._PowerUpsContainer = Object("PowerUps", root.transform).transform;
        root._TurretsContainer = Object("Turrets", root.transform).transform;
        root.SkyBoxes = new[] { new Material { name = "Nebula" }, new Material { name = "Deep" }, new Material { name = "Galaxy" } };

        // 2 units beyond the screen's edges (the camera sees 35.6 x 20 units), past the band where a ship is still partly
        // seen and not yet wrapped round, so a shot reaches a ship wherever it shows; a shot that reaches one goes back to its pool.
        var borders = Object("Borders").transform;
        void Border(string name, float x, float y, float width, float height) =>
            Add<BoxCollider>(name, borders, b => { b.tag = GameTag.Border.Value; b.transform.position = new Vector3(x, y); b.size = new Vector3(width, height, 10); });
        Border("Top", 0, 13, 44, 2);
        Border("Bottom", 0, -13, 44, 2);
        Border("Left", -20.8f, 0, 2, 28);
        Border("Right", 20.8f, 0, 2, 28);

        var canvas = Add<Canvas>("Canvas").transform;
        root.CurrencyLabel = Add<Text>("Currency", canvas);
        root.PlayerKills = Add<VerticalLayoutGroup>("PlayerKills", canvas);

        // The movement stick: a touch area, the stick's base and its handle.
        var stick = Object("VirtualJoystick", canvas).transform;
        var touchArea = Add<Image>("TouchArea", stick);
        var stickBase = Add<UIJoystick>("Base", stick, j => j.ClickableImage = touchArea);
        var handle = Add<UIJoystick>("Handle", stickBase.transform, j => j.ClickableImage = touchArea);
        var movement = root.gameObject.AddComponent<MovementJoystick>();
        Set(movement, "JoystickContainer", stickBase);
        Set(movement, "JoystickHandle", handle);
        var aim = Object("AimJoystick", canvas);
        aim.AddComponent<AimJoystick>();
        var buttons = Object("VirtualButtons", canvas).transform;
        foreach (var weaponButton in JoystickManager.WeaponButtons)
            Add<VirtualButtonView>(weaponButton + "Button", buttons, b =>
            {
                b.JoystickButton = weaponButton;
                b.MainButton = b.GetComponent<Button>();
                b.AmountLabel = Add<Text>("Amount", Object("AmountBadge", b.transform).transform);
            });
        var gamePadHints = Object("GamePadHints", canvas);
        root.VirtualJoystickGUI = new[] { stick.gameObject, aim, buttons.gameObject };
        root.GamePadGUI = new[] { gamePadHints };

        // The countdown clip: "3, 2, 1" beeps, the players spawn during it, then "GO!" starts the game.
        var countdown = root.CountdownView = Add<CountdownView>("Countdown", canvas);
        countdown.LevelAnimator = Add<Animator>("Level", countdown.transform);
        countdown.LevelLabel = Add<Text>("LevelLabel", countdown.LevelAnimator.transform);
        countdown.CuntdownAnimator = Add<Animator>("Numbers", countdown.transform);
        OnAnimation(countdown.CuntdownAnimator, "Start", () => countdown.StartCoroutine(CountdownClip(countdown)));

        Popups(root, canvas);
    }

    /// <summary>The countdown animation's events, a second apart on game time.</summary>
    private static IEnumerator CountdownClip(CountdownView countdown)
    {
        countdown.PlayBeepSound();
        yield return new WaitForSeconds(1);
        countdown.PlayBeepSound();
        countdown.SpawnPlayers();
        yield return new WaitForSeconds(1);
        countdown.PlayBeepSound();
        yield return new WaitForSeconds(1);
        countdown.PlayGoSound();
        countdown.StartGame();
    }

    /// <summary>
    /// What the game scene's prefabs hold: the tags the collisions test; each targeter's view with
    /// its own transform and body, and its targeting strategy (needed as the view is enabled);
    /// the shots' views and trigger colliders; the health bar's sprite, the explosion's particles;
    /// the unlocked item's parts.
    /// </summary>
    private static void ShipPrefabs()
    {
        var prefab = Resources.Load<GameObject>("HealthBar");
        if (prefab.GetComponentsInChildren<SpriteRenderer>(true).Length > 0) return;
        prefab.AddComponent<SpriteRenderer>();
        Resources.Load<GameObject>("Explosion").AddComponent<ParticleSystem>();

        void Targeter<TView, TStrategy>(string name, GameTag tag) where TView : TargeterView where TStrategy : TargetingStrategy
        {
            var targeter = Resources.Load<GameObject>(name);
            targeter.tag = tag.Value;
            var view = targeter.AddComponent<TView>();
            view.ThisTransform = targeter.transform;
            view.RigidBody = targeter.AddComponent<Rigidbody>();
            // A heavy body with drag: a knock-back pushes the ship a few units and dies out.
            view.RigidBody.mass = 10;
            view.RigidBody.drag = 2;
            targeter.AddComponent<SphereCollider>();
            targeter.AddComponent<TStrategy>();
        }
        Targeter<PlayerView, ClosestFirstTargetingStrategy>("Player", GameTag.Player);
        Targeter<EnemyView, PlayerTargeting>("Enemy", GameTag.Enemy);
        // A turret is a copy of its owner's ship, fighting on the owner's side.
        Targeter<TurretView, ClosestFirstTargetingStrategy>("Turret", GameTag.Player);

        void Shot<TView>(string name) where TView : ShotView
        {
            var shot = Resources.Load<GameObject>(name);
            shot.tag = GameTag.Shots.Value;
            var view = shot.AddComponent<TView>();
            view.ThisTransform = shot.transform;
            shot.AddComponent<SphereCollider>().isTrigger = true;
        }
        Shot<ShotView>("Shot");
        Shot<MissileView>("Missile");
        Shot<ShotView>("LaserBeam");

        // An unlocked item shows its name and its turning visual; it has no buy button (its model, made with no controller, has no commands).
        var unlocked = Resources.Load<GameObject>("UnlockedItem");
        var item = unlocked.AddComponent<UnlockedItemView>();
        item.ItemNameLabel = Part<Text>("ItemNameLabel", unlocked.transform);
        item.VisualContainer = Part<RectTransform>("VisualContainer", unlocked.transform);
        EngineHost.HoldOnlyWhatIsSet(unlocked);
    }

    /// <summary>
    /// The play stage's level list: a scroll view over a two-row grid the levels go in; the level
    /// prefab is its button, which calls the level view's ExecuteStartLevel.
    /// </summary>
    private static void LevelSelect(Transform play)
    {
        var levels = Add<LevelsRootView>("Levels", play);
        levels.ScrollRect = Add<ScrollRect>("Scroll", levels.transform);
        var grid = Add<GridLayoutGroup>("Grid", levels.ScrollRect.transform, g => g.constraintCount = levels.NumberOfRows);
        levels.ScrollRect.content = grid.GetComponent<RectTransform>();
        levels._LevelsContainer = grid.transform;

        var prefab = Resources.Load<GameObject>("Level");
        if (prefab.GetComponents<LevelView>().Length > 0) return;
        var level = prefab.AddComponent<LevelView>();
        level.LevelButton = prefab.AddComponent<Button>();
        level.LevelNumberLabel = prefab.AddComponent<Text>();
        var call = prefab.AddComponent<PersistentCall>();
        call.Target = level;
        call.Method = nameof(LevelView.ExecuteStartLevel);
    }

    /// <summary>An inspector value the component keeps in a private serialized field.</summary>
    private static void Set(Component component, string field, object value)
    {
        var type = component.GetType();
        while (type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly) == null) type = type.BaseType;
        type.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(component, value);
    }
}

/// <summary>Stands in for a prefab button's persistent onClick listener (the inspector's target and method), which Instantiate copies with the prefab.</summary>
public class PersistentCall : MonoBehaviour
{
    public Component Target;
    public string Method;

    protected void Awake() => GetComponent<Button>().onClick.AddListener(() => Target.GetType().GetMethod(Method, System.Type.EmptyTypes).Invoke(Target, null));
}
