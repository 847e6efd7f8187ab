using System;

/// <summary>
/// Handed from the menu to the game scene: the scenes to load and the level to play.
/// </summary>
[Serializable]
public class TargetingSceneManagerSettings
{
    public string[] _Scenes = new string[0];

    public int LevelNumber;
}
