/*
 * Sets up each new laser beam with an auto-destroy time of 2 and marks it as not destroyed on hit.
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

public class LaserBeamController : LaserBeamControllerBase 
{

    public LaserBeamController()
    {

    }

    public override void InitializeLaserBeam(LaserBeamViewModel laserBeam)
    {
        laserBeam.AutoDestroyTime = 2;
        // Unlike missiles, a beam is not removed when it hits something.
        laserBeam.IsDestroyedOnHit = false;
    }
}
