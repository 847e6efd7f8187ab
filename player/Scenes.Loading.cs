// The scene table's first scenes: the splash that loads the log-in scene behind its animation, and the log-in scene that loads the menu.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public const string Loading = "Loading";
    public const string Login = "Login";
    /// <summary>The scene the log-in scene loads: the menu, or the game scene the player was started in.</summary>
    public static string AfterLogin = MainMenu;

    private static void BuildLoading()
    {
        var splash = Add<Animator>("Splash");
        var percent = Add<Text>("Progress", splash.transform);
        // The splash clip runs 2 s once loading starts; leaving its state calls LoadAnimationEnded.
        var clip = splash.gameObject.AddComponent<AnimatorStateExit>();
        clip.Length = 2;
        clip.Behaviours = new StateMachineBehaviour[] { new LoadAnimationEnded() };
        Add<AnimatedLoadLevel>("Loader", null, l =>
        {
            l.AutoLoadLevel = true;
            l.AutoAttachToButtonClick = false;
            l.LevelToLoad = Login;
            l.LoadAnim = splash;
            l.LevelObjects = splash.gameObject;
            l.Text = percent;
        });
    }

    private static void BuildLogin()
    {
        Backend();
        Add<Canvas>("Canvas");
        Add<ObvadorLogin>("ObvadorLogin", null, l => l.NextScene = AfterLogin);
    }
}

/// <summary>Stands in for an animator state's clip: once the animator plays (speed above 0), the state exits after Length seconds and calls its behaviours' OnStateExit.</summary>
public class AnimatorStateExit : MonoBehaviour
{
    public float Length;
    public StateMachineBehaviour[] Behaviours;
    private float played;

    protected void Update()
    {
        var animator = GetComponent<Animator>();
        if (animator.speed <= 0 || played >= Length) return;
        played += Time.deltaTime * animator.speed;
        if (played >= Length)
            foreach (var behaviour in Behaviours) behaviour.OnStateExit(animator, default(AnimatorStateInfo), 0);
    }
}
