using UnityEngine;
using Invert.MVP;

/// <summary>
/// Extends the EquippableTurretView to provide extended behaviour.
/// </summary>
public class EquippableTurretView : EquippableTurretViewViewBase
{

    public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        base.UpdateVisibilityByGameData(gameData);
        // Runs after the base visibility update so the equippable state is applied last.
        SetAsEquippable();
    }
}
