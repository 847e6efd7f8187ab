/*
 * After its visual loads, an unlocked item is set to a fixed starting rotation and spun at the
 * base class's rotation speed.
 */
using UnityEngine;

public class UnlockedItemView : UnlockedItemViewViewBase
{
    public Vector3 InitialItemRotation = new Vector3(65, 280, 120);

    protected override void OnVisualLoaded(Transform loadedVisual)
    {
        base.OnVisualLoaded(loadedVisual);
        visual.eulerAngles = InitialItemRotation;
        Rotator.Speed = ROTATION_SPEED;
    }
}
