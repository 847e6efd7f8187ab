/*
 * Loads a scene by name, either asynchronously or blocking as IsAsync selects. It runs through
 * WaitFrameAndDo from Awake when AutoLoadLevel is set, or from a click on a Button on the same
 * object, hooked up in Start.
 */
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class LoadLevel : MonoBehaviour
{
    [ScenePicker]
    public string LevelToLoad;

    public string LevelOverload;

    public bool AutoLoadLevel = false;

    public bool AutoAttachToButtonClick = true;

    public bool IsAsync = true;

    protected virtual void Awake()
    {
        if(AutoLoadLevel)
        {
            this.WaitFrameAndDo(this.LoadSelectedLevel);
        }
    }

    protected void Start()
    {
        if(AutoAttachToButtonClick)
        {
            var button = GetComponent<Button>();
            if(button)
            {
                button.onClick.AddListener(this.LoadSelectedLevel);
            }
        }
    }

    public virtual void LoadSelectedLevel()
    {
        // A non-empty LevelOverload wins; with it null or "", LevelToLoad is used.
        var levelName = !string.IsNullOrEmpty(LevelOverload) ? LevelOverload : LevelToLoad;

        if(IsAsync)
        {
            Application.LoadLevelAsync(levelName);
        }
        else
        {
            Application.LoadLevel(levelName);
        }
    }
}
