using CodeBase.Utils.Extensions;
using UnityEngine;

public static class ObvadorExtensions
{
    /// <summary>
    /// The scene manager's child with the name, made when missing; objects spawned in the scene
    /// are kept under it.
    /// </summary>
    public static Transform GetContainer(SceneManager sceneManager, string containerName)
    {
        var container = sceneManager.transform.FindChild(containerName);
        return container ? container : sceneManager.transform.CreateChild(containerName).transform;
    }
}
