/*
 * Shows a ship as an equippable item. It marks itself equippable after every game-data visibility
 * update, resets its scale on enable and turns off particle emission once its visual has loaded.
 */
using UnityEngine;
using Invert.MVP;

/// <summary>
/// Extends the EquippableShipView to provide extended behaviour.
/// </summary>
public class EquippableShipView : EquippableShipViewViewBase
{
    public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        base.UpdateVisibilityByGameData(gameData);
        SetAsEquippable();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        ThisTransform.localScale = Vector3.one;
    }

    protected override void OnVisualLoaded(Transform loadedVisual)
    {
        base.OnVisualLoaded(loadedVisual);

        foreach (var t in ParticleSystems)
        {
            t.enableEmission = false;
        }
    }

}
