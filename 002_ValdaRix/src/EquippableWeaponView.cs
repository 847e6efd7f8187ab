using UnityEngine;
using Invert.MVP;

/// <summary>
/// Extends the EquippableWeaponView to provide extended behaviour.
/// </summary>
public class EquippableWeaponView : EquippableWeaponViewViewBase
{

    public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        base.UpdateVisibilityByGameData(gameData);
        SetAsEquippable();
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Resets the scale after base enabling so any scale change left from earlier use does not
        // carry over.
        ThisTransform.localScale = Vector3.one;
    }

}
