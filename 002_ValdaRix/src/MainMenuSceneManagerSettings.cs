using System;

/// <summary>
/// Handed from the game scene back to the menu: the scenes to load.
/// </summary>
[Serializable]
public class MainMenuSceneManagerSettings
{
    public string[] _Scenes = new string[0];
}
