using UnityEngine;
using Invert.MVP;

/// <summary>
/// Extends the EquippablePowerUpView to provide extended behaviour.
/// </summary>
public class EquippablePowerUpView : EquippablePowerUpViewViewBase
{

    public override void UpdateVisibilityByGameData(ThisGameDataModel gameData)
    {
        base.UpdateVisibilityByGameData(gameData);
        // Runs after the base visibility update so the equippable state is applied last.
        SetAsEquippable();
    }
}
