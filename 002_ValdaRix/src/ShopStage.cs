/// <summary>
/// The shop's four sections: currency, ships, weapons and consumables.
/// </summary>
public enum ShopStage
{
    Currency,
    Ships,
    Weapons,
    Consumables
}
