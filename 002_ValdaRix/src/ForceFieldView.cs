/*
 * While active, the force field adds itself to the affected targeter's collision overriders, and
 * it removes itself when inactive. HandleCollision returns true for every collider.
 */
using UnityEngine;
using Invert.MVP;

/// <summary>
/// Extends the ForceFieldView to provide extended behaviour.
/// </summary>
public class ForceFieldView : ForceFieldViewViewBase
{
    public override void OnActive()
    {
        base.OnActive();

        affectedTargeterView.CollisionOverriders.Add(this);
    }

    public override void OnInActive()
    {
        base.OnInActive();

        if (affectedTargeterView)
        {
            affectedTargeterView.CollisionOverriders.Remove(this);
        }
    }

    public override bool HandleCollision(Transform colliderTransform)
    {
        return true;
    }

}
