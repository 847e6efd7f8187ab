/*
 * Initializes each shot to be destroyed on hit and to auto-destroy after a time of 1.
 */
using OrbCreationExtensions;
using ValdaRix;
using ValdaRix.Extensions;
using UnityEngine;

public class ShotController : ShotControllerBase
{
    #region Public methods

    public override void InitializeShot(ShotViewModel shot)
    {
        shot.IsDestroyedOnHit = true;
        shot.AutoDestroyTime = 1f;
    }

    #endregion
}
