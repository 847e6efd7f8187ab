using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The ship, weapon and consumables a user has equipped. Consumables are stored by the int value
/// of their slot's JoystickButton.
/// </summary>
public class EquippedItemsModel
{
    public string ShipName;
    public string WeaponName;
    public Dictionary<int, string> ConsumableNames;

    public Dictionary<JoystickButton, string> GetConsumables()
    {
        return ConsumableNames.ToDictionary(pair => (JoystickButton)pair.Key, pair => pair.Value);
    }

    public void SetConsumable(JoystickButton button, string consumableName)
    {
        ConsumableNames[(int)button] = consumableName;
    }
}
