/// <summary>
/// Weapon entries of the ship customization list; they are bought and upgraded as shop weapons.
/// </summary>
public abstract class EquippableWeaponControllerBase : PurchasableWeaponController
{
    public override ViewModel CreateEmpty()
    {
        return new EquippableWeaponViewModel(this, true);
    }
}
