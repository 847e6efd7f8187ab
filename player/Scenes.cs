// The scene table: what the game's scene files would hold (objects, components, the inspector values and button listeners the jobs need, the animators' events).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UFrame.MVVM;
using ValdaRix.AppMan;

public static partial class Scenes
{
    public const string MainMenu = "MainMenu";
    public const string Targeting = "Targeting";
    public const string PartyMode = "PartyMode";

    private static readonly Dictionary<string, Action> table = new Dictionary<string, Action>
    {
        { MainMenu, BuildMainMenu },
        { Targeting, () => BuildTargeting(false) },
        { PartyMode, () => BuildTargeting(true) },
    };

    /// <summary>Animation events by animator and trigger, as the scenes' animation clips fire them.</summary>
    private static readonly Dictionary<(Animator, string), Action> animationEvents = new Dictionary<(Animator, string), Action>();

    /// <summary>EngineHost.SceneLoader: builds the scene's objects inactive, then activates its roots in order, as a scene load awakes them.</summary>
    public static void Load(string name, bool additive)
    {
        if (!table.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' is not in the scene table"); return; }
        if (!additive) animationEvents.Clear();
        roots.Clear();
        build();
        foreach (var root in roots.ToArray()) root.SetActive(true);
    }

    public static void FireAnimationEvents(Animator animator, string trigger)
    {
        if (animationEvents.TryGetValue((animator, trigger), out var events)) events();
    }

    private static void OnAnimation(Animator animator, string trigger, Action events) =>
        animationEvents[(animator, trigger)] = animationEvents.TryGetValue((animator, trigger), out var before) ? before + events : events;

    private static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>A scene object under parent (a root when null); roots stay inactive until the whole scene is built.</summary>
    private static GameObject Object(string name, Transform parent = null)
    {
        var go = EngineHost.CreateSceneObject(name);
        if (parent == null) { go.SetActive(false); roots.Add(go); }
        else go.transform.SetParent(parent, false);
        return go;
    }

    private static T Add<T>(string name, Transform parent = null, Action<T> set = null) where T : Component
    {
        var c = Object(name, parent).AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    private static Button Button(string name, Transform parent, params UnityEngine.Events.UnityAction[] listeners)
    {
        var button = Add<Button>(name, parent);
        Add<Text>("Text", button.transform, t => t.text = name);
        foreach (var listener in listeners) button.onClick.AddListener(listener);
        return button;
    }

    /// <summary>The server settings the scenes' ThisObvador and AppManAPI carry, pointed at the game-server stand-in.</summary>
    private static void Backend()
    {
        var url = new Uri(Game.ServerUrl);
        Add<ThisObvador>("ThisObvador", null, o => { o.MobileProtocol = url.Scheme; o.MobileUrlOverride = url.Authority; });
        Add<AppManAPI>("AppManAPI", null, a => a.EditorUrlOverride = Game.ServerUrl);
    }

    private static void Common()
    {
        Add<GameManager>("GameManager");
        Backend();
        Add<Camera>("Main Camera", null, c => { c.gameObject.tag = "MainCamera"; c.orthographic = true; c.orthographicSize = 10; });
        Add<EventSystem>("EventSystem");
        Add<JoystickManager>("JoystickManager");
    }

    private static void BuildMainMenu()
    {
        Common();
        Add<MainMenuSceneManager>("SceneManager", null, m =>
        {
            m._StartLevelTransition._Scenes = new[] { Targeting };
            m._GetThePartyStartedTransition._Scenes = new[] { PartyMode };
        });

        var canvas = Object("Canvas").transform;
        var root = Add<MainMenuRootView>("MainMenuRoot", canvas);
        root.StageLoadView = Add<StageLoadView>("StageLoad", canvas);

        MenuItemView Menu<T>(MenuStages stage, MenuStages back) where T : MenuItemView =>
            Add<T>(stage.ToString(), canvas, m => { m.Stage = stage; m.BackStage = back; m.Animator = m.gameObject.AddComponent<Animator>(); });

        var main = root.MainMenu = Menu<MenuItemView>(MenuStages.Main, MenuStages.Main);
        foreach (var stage in new[] { MenuStages.Play, MenuStages.Shop, MenuStages.CustomizeShip })
            Add<MenuButton>(stage + "Button", main.transform, b => b.MenuStage = stage);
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
        Add<LevelsRootView>("Levels", play.transform);
        OnAnimation(play.Animator, "Start", () => { playButtons.PlayShowSound(); playButtons.ShowOrSkip(); });

        var shop = Menu<MenuItemView>(MenuStages.Shop, MenuStages.Main);
        Add<ShopRootView>("ShopRoot", shop.transform);
        var customize = Menu<MenuItemView>(MenuStages.CustomizeShip, MenuStages.Main);
        Add<LoggedInUserShipCustomizationView>("ShipCustomization", customize.transform);
        var players = Menu<PlayersView>(MenuStages.Players, MenuStages.Main);
        var login = Menu<MenuItemView>(MenuStages.ObvadorLogin, MenuStages.ObvadorLogin);
        var signIn = Menu<MenuItemView>(MenuStages.SocialSignIn, MenuStages.SocialSignIn);
        login.AllowBackButton = signIn.AllowBackButton = false;

        var social = Add<SocialPlatformRootView>("SocialPlatformRoot", canvas);
        Add<SocialPlatformLoadingView>("Loading", signIn.transform);
        Button("SignInButton", signIn.transform, social.TryToSignIn);
        Add<FacebookRootView>("FacebookRoot", canvas);
        root.OtherMenuItems = new[] { play, shop, customize, players, login, signIn };
    }
}
