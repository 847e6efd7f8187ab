/*
 * Turret shop card that never loads a visual: LoadVisual is empty.
 */
using UnityEngine;

#pragma warning disable 649

public class PurchasableTurretView : PurchasableTurretViewViewBase
{
    protected override void LoadVisual()
    {
        // do nothing
    }
}
