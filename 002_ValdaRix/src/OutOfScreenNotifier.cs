/*
 * Relays Unity's visibility callbacks for this object's renderer as Pre, On and Post delegates,
 * invoked in that order; each starts as an empty lambda so invoking needs no null check while
 * nothing is subscribed.
 */
using UnityEngine;


using ValdaRix.Extensions;
using System;

public class OutOfScreenNotifier : MonoBehaviour
{
    public Action PreOutOfScreen = () => { };
    public Action OnOutOfScreen = () => { };
    public Action PostOutOfScreen = () => { };
    public Action PreBackToScreen = () => { };
    public Action OnBackToScreen = () => { };
    public Action PostBackToScreen = () => { };

    protected void OnBecameInvisible()
    {
        PreOutOfScreen();
        OnOutOfScreen();
        PostOutOfScreen();
    }

    public void OnBecameVisible()
    {
        PreBackToScreen();
        OnBackToScreen();
        PostBackToScreen();
    }
}
