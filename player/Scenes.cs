// The scene table: what the game's scene files would hold (objects, components, the inspector values and button listeners the jobs need, the animators' events).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using uFrame.MVVM;
using ValdaRix.AppMan;

public static partial class Scenes
{
    /// <summary>
    /// Targeting and PartyMode name two scenes built by the same method, BuildTargeting, which
    /// differs only in its party flag.
    /// </summary>
    public const string MainMenu = "MainMenu";
    public const string Targeting = "Targeting";
    public const string PartyMode = "PartyMode";

    /// <summary>
    /// Load looks a scene name up here, so a name without an entry builds nothing.
    /// </summary>
    private static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        { Loading, BuildLoading },
        { Login, BuildLogin },
        { MainMenu, BuildMainMenu },
        { Targeting, () => BuildTargeting(false) },
        { PartyMode, () => BuildTargeting(true) },
        { LootsieTest, BuildLootsieTest },
    };

    /// <summary>Animation events by animator and trigger, as the scenes' animation clips fire them.</summary>
    private static readonly Dictionary<(Animator, string), Action> animationEvents = new Dictionary<(Animator, string), Action>();

    /// <summary>EngineHost.SceneLoader: builds the scene's objects inactive, then activates its roots in order, as a scene load awakes them.</summary>
    public static void Load(string name, bool additive)
    {
        // An unknown name returns before anything is cleared, so the current scene's registered
        // events and queued triggers survive.
        if (!table.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' is not in the scene table"); return; }
        // A single load replaces the scene, so events and pending triggers of the old animators
        // are dropped. An additive load keeps them alongside the new scene's.
        if (!additive) { animationEvents.Clear(); triggered.Clear(); }
        // Only this build's roots are collected, so an additive load activates just its own roots
        // and not the earlier scene's again.
        roots.Clear();
        // Every Object call made while building runs with roots inactive, so nothing wakes
        // mid-build.
        build();
        // Roots are activated in creation order once all children and inspector values are set.
        // ToArray iterates a copy, so roots added while activating don't disturb this loop.
        foreach (var root in roots.ToArray()) root.SetActive(true);
    }

    /// <summary>
    /// Each entry is an animator, a trigger and the frame it was triggered in. UpdateAnimators
    /// fires it only in a later frame.
    /// </summary>
    private static readonly List<(Animator, string, int)> triggered = new List<(Animator, string, int)>();

    /// <summary>EngineHost.AnimatorTriggered: the clip the trigger starts fires its events in the next frame's animator update.</summary>
    public static void FireAnimationEvents(Animator animator, string trigger)
    {
        // The popup prefabs' show and hide clips fire OnAnimationEdge (which waits a frame itself) as they start.
        if (trigger == "IsShown" && animator.GetComponent<BasePopup>()) animator.SendMessage("OnAnimationEdge");
        else triggered.Add((animator, trigger, Time.frameCount));
    }

    /// <summary>EngineHost.FrameUpdated: the animators update after Update, firing the events of the clips triggered in earlier frames.</summary>
    public static void UpdateAnimators()
    {
        // Entries from earlier frames are taken out and those from this frame wait. For example, a
        // trigger at frame 40 fires at the first update in frame 41 or later. The split happens
        // before any event runs, so an event that triggers again queues for the next frame.
        var now = triggered.FindAll(t => t.Item3 < Time.frameCount);
        triggered.RemoveAll(t => t.Item3 < Time.frameCount);
        foreach (var (animator, trigger, _) in now)
        {
            // An animator destroyed since it was triggered compares equal to null and is skipped.
            if (!animator) continue;
            // Each entry's events run under their own try, so one throwing handler doesn't stop
            // the rest of the batch.
            try
            {
                if (animationEvents.TryGetValue((animator, trigger), out var events)) events();
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>
    /// Registering the same animator and trigger again combines the delegates, so every registered
    /// action runs, in registration order.
    /// </summary>
    private static void OnAnimation(Animator animator, string trigger, Action events) =>
        animationEvents[(animator, trigger)] = animationEvents.TryGetValue((animator, trigger), out var before) ? before + events : events;

    /// <summary>
    /// These are the top-level objects created since Load began; Object adds to the list and Load
    /// activates them.
    /// </summary>
    private static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>A scene object under parent (a root when null); roots stay inactive until the whole scene is built.</summary>
    private static GameObject Object(string name, Transform parent = null)
    {
        var go = EngineHost.CreateSceneObject(name);
        // A root is deactivated at once, so neither it nor anything later parented under it wakes
        // before Load activates it. A child is parented with worldPositionStays false, keeping its
        // local transform.
        if (parent == null) { go.SetActive(false); roots.Add(go); }
        else go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// set runs right after AddComponent, while the object's root is still inactive, so its values
    /// are in place before the component's Awake.
    /// </summary>
    private static T Add<T>(string name, Transform parent = null, Action<T> set = null) where T : Component
    {
        var c = Object(name, parent).AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>
    /// The label's text is the button's own name, and listeners are added in the order given.
    /// </summary>
    private static Button Button(string name, Transform parent, params UnityEngine.Events.UnityAction[] listeners)
    {
        var button = Add<Button>(name, parent);
        Add<Text>("Text", button.transform, t => t.text = name);
        foreach (var listener in listeners) button.onClick.AddListener(listener);
        return button;
    }

    /// <summary>The server settings the scenes' ThisObvador and AppManAPI carry, pointed at the game-server stand-in; AppMan logs its calls as Obvador does.</summary>
    private static void Backend()
    {
        var url = new Uri(Game.ServerUrl);
        Add<ThisObvador>("ThisObvador", null, o => { o.MobileProtocol = url.Scheme; o.MobileUrlOverride = url.Authority; });
        Add<AppManAPI>("AppManAPI", null, a => { a.EditorUrlOverride = Game.ServerUrl; a.LogResults = true; });
    }

    /// <summary>
    /// These are the objects shared by the main menu and game scenes.
    /// </summary>
    private static void Common()
    {
        Add<GameManager>("GameManager");
        Backend();
        // An orthographic size of 10 makes the view 20 units tall.
        Add<Camera>("Main Camera", null, c => { c.gameObject.tag = "MainCamera"; c.orthographic = true; c.orthographicSize = 10; });
        Add<EventSystem>("EventSystem");
        Add<JoystickManager>("JoystickManager");
        // The sounds' sources, each holding a clip named after it.
        Add<AudioPlayer>("AudioPlayer", null, p =>
        {
            // Every public field of type AudioSource gets a child source of the same name, holding
            // a clip also named after the field.
            foreach (var field in typeof(AudioPlayer).GetFields())
                if (field.FieldType == typeof(AudioSource))
                    field.SetValue(p, Add<AudioSource>(field.Name, p.transform, s => s.clip = new AudioClip { name = field.Name }));
        });
    }

    private static void BuildMainMenu()
    {
        Common();
        Add<MainMenuSceneManager>("SceneManager", null, m =>
        {
            // These transitions are what make the menu load the solo and party game scenes.
            m._StartLevelTransition._Scenes = new[] { Targeting };
            m._GetThePartyStartedTransition._Scenes = new[] { PartyMode };
        });

        var canvas = Add<Canvas>("Canvas").transform;
        var root = Add<MainMenuRootView>("MainMenuRoot", canvas);
        root.StageLoadView = Add<StageLoadView>("StageLoad", canvas);

        // A stage view is named after its stage and records the stage Back returns to. It gets its
        // own Animator for the show clips.
        MenuItemView Menu<T>(MenuStages stage, MenuStages back) where T : MenuItemView =>
            Add<T>(stage.ToString(), canvas, m => { m.Stage = stage; m.BackStage = back; m.Animator = m.gameObject.AddComponent<Animator>(); });

        // The main stage's back stage is itself.
        var main = root.MainMenu = Menu<MenuItemView>(MenuStages.Main, MenuStages.Main);
        foreach (var stage in new[] { MenuStages.Play, MenuStages.Shop, MenuStages.CustomizeShip })
        {
            var menuButton = Add<MenuButton>(stage + "Button", main.transform, b => b.MenuStage = stage);
            Add<Text>("Text", menuButton.transform, t => t.text = stage.ToString());
        }
        // The name "PlayButton" exists because the loop above names each button after its stage
        // plus "Button".
        main.MainButton = main.transform.Find("PlayButton").GetComponent<Button>();
        Button("OtherGamesButton", main.transform, main.ShowOtherGames);
        Button("QuitButton", main.transform, () => main.ExecuteQuit());
        var mute = Add<Toggle>("Mute", main.transform);
        mute.graphic = Add<Image>("Muted", mute.transform);
        Add<Image>("Unmuted", mute.transform);
        mute.gameObject.AddComponent<Mute>();

        var play = Menu<MenuItemView>(MenuStages.Play, MenuStages.Main);
        var playButtons = Add<PlayButtonView>("PlayButtons", play.transform);
        playButtons.SinglePlayerButton = Button("SinglePlayerButton", playButtons.transform);
        playButtons.PartyModeButton = Button("PartyModeButton", playButtons.transform, () => playButtons.ExecuteGetThePartyStarted());
        LevelSelect(play.transform);
        // When the play stage's clip starts, it plays the show sound and then shows or skips the
        // play buttons.
        OnAnimation(play.Animator, "Start", () => { playButtons.PlayShowSound(); playButtons.ShowOrSkip(); });

        var shop = Menu<MenuItemView>(MenuStages.Shop, MenuStages.Main);
        Shop(Add<ShopRootView>("ShopRoot", shop.transform));
        var customize = Menu<MenuItemView>(MenuStages.CustomizeShip, MenuStages.Main);
        Customization(Add<LoggedInUserShipCustomizationView>("ShipCustomization", customize.transform), customize);
        var players = Menu<PlayersView>(MenuStages.Players, MenuStages.Main);
        // The login and sign-in stages lead back only to themselves, and their back button is
        // turned off below.
        var login = Menu<MenuItemView>(MenuStages.ObvadorLogin, MenuStages.ObvadorLogin);
        var signIn = Menu<MenuItemView>(MenuStages.SocialSignIn, MenuStages.SocialSignIn);
        login.AllowBackButton = signIn.AllowBackButton = false;

        var social = Add<SocialPlatformRootView>("SocialPlatformRoot", canvas);
        social.LootsieButton = Button("LootsieButton", social.transform);
        // The Lootsie button starts hidden.
        social.LootsieButton.gameObject.SetActive(false);
        Add<SocialPlatformLoadingView>("Loading", signIn.transform);
        Button("SignInButton", signIn.transform, social.TryToSignIn);
        Button("AchievementsButton", social.transform, () => social.ExecuteShowAchievements());
        Button("LeaderboardButton", social.transform, () => social.ExecuteShowLeaderboard());
        Button("QuestsButton", social.transform, () => social.ExecuteShowQuests());
        Button("SignOutButton", social.transform, () => social.ExecuteSignOut());
        var facebook = Add<FacebookRootView>("FacebookRoot", canvas);
        facebook.LoginButton = Button("LoginButton", facebook.transform, () => facebook.ExecuteCommand(facebook.FacebookRoot.Login));
        Button("LogoutButton", facebook.transform, () => facebook.ExecuteCommand(facebook.FacebookRoot.Logout));
        Button("InviteButton", facebook.transform, () => facebook.ExecuteCommand(facebook.FacebookRoot.SendInvites));
        Button("ShareButton", facebook.transform, () => facebook.ExecuteCommand(facebook.FacebookRoot.Share));
        // Init is sent only after the root is shown.
        Button("FacebookButton", main.transform, () => { facebook.SetVisibility(true); facebook.ExecuteCommand(facebook.FacebookRoot.Init); });
        // Hidden until its button shows it; its animator's show/hide clip ends in OnAnimationEdge.
        OnAnimation(facebook.Animator = facebook.gameObject.AddComponent<Animator>(), "IsShown", facebook.OnAnimationEdge);
        // It stays inactive even after the Canvas root is activated, because its own active flag
        // is off.
        facebook.gameObject.SetActive(false);
        Add<HighwayInitializer>("HighwayInitializer");
        // MainMenu is kept separately in root.MainMenu, so it is left out of this list.
        root.OtherMenuItems = new[] { play, shop, customize, players, login, signIn };
        // The menus bind to MainMenuRoot at their Awake, before the root's Awake hides them.
        root.transform.SetAsLastSibling();
    }
}
