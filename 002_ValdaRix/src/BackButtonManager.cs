using System.Collections.Generic;
using UnityEngine;
using ValdaRix.Singletons;

/// <summary>
/// Hands the back button (Escape) to the handler set last; removing it hands the button back to
/// the one set before.
/// </summary>
public class BackButtonManager : CodeGeneratedSingleton
{
    private readonly List<IActiveBackButtonHandler> handlers = new List<IActiveBackButtonHandler>();

    public static BackButtonManager Instance
    {
        get { return GetSynchronousCodeGeneratedInstance<BackButtonManager>(); }
    }

    public void SetActiveBackButtonHandler(IActiveBackButtonHandler handler)
    {
        handlers.Remove(handler);
        handlers.Add(handler);
    }

    public void RemoveActiveBackButtonHandler(IActiveBackButtonHandler handler)
    {
        handlers.Remove(handler);
    }

    protected void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && handlers.Count > 0)
        {
            handlers[handlers.Count - 1].HandleBackButton();
        }
    }
}
