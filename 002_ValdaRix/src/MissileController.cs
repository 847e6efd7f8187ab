/*
 * Gives each new missile an auto-destroy time of 5 and marks it to be destroyed when it hits.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;
using UniRx;

public class MissileController : MissileControllerBase 
{

    public MissileController()
    {

    }

    public override void InitializeMissile(MissileViewModel missile)
    {
        missile.AutoDestroyTime = 5;
        // Unlike laser beams, which remain after a hit.
        missile.IsDestroyedOnHit = true;
    }
}
