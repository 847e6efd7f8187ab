/*
 * Shield power-up view that registers as a collision overrider on the affected targeter view while
 * active. Each hit it handles is charged to the power-up's use command: the shot's weapon damage,
 * or 0.1 for colliders that are not shots.
 */
using UnityEngine;
using ValdaRix;
using UnityEngine.UI;

#pragma warning disable 649

public class ShieldView : ShieldViewViewBase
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
            affectedTargeterView.CollisionOverriders.Remove(this);
    }

    public override bool HandleCollision(Transform colliderTransform)
    {
        var shot = colliderTransform.GetComponent<ShotView>();
        PowerUp.UsePowerUp.Execute(shot ? shot.Shot.ParentWeapon.Damage : 0.1f);

        return true;
    }
}
