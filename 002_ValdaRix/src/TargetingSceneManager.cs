/// <summary>
/// The game scene's manager. It starts the level the menu chose: LevelNumber becomes GameRoot's
/// CurrentLevel, which InitGame then starts.
/// </summary>
public class TargetingSceneManager : TargetingSceneManagerBase
{
    public override void Initialize()
    {
        base.Initialize();
        GameRoot.CurrentLevel = new LevelViewModel(LevelController, true) { LevelNumber = _TargetingSceneManagerSettings.LevelNumber };
        GameRoot.InitGame.Execute(null);
    }
}
