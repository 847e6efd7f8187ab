// The scene table's game scene: the level played, alone or in party mode.
using UFrame.MVVM;
using UnityEngine;

public static partial class Scenes
{
    private static void BuildTargeting(bool isPartyMode)
    {
        Common();
        Add<TargetingSceneManager>("SceneManager", null, m => m._QuitGameTransition._Scenes = new[] { MainMenu });
    }
}
