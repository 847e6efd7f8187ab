/// <summary>
/// Shop data shared by ships and weapons.
/// </summary>
public class BaseItemModel
{
    public string DisplayName;
    public int Price;
    /// <summary>
    /// Place in the shop lists; the item with Order 0 is the default one.
    /// </summary>
    public int Order;
    public int UnlockedAfterLevel;
    public int UnlockedAfterInvites;
    public bool IsRequiresFacebook;

    /// <summary>
    /// The value grown by bonus (a fraction; negative lowers it) once per upgrade level: 10 at
    /// level 3 with bonus 0.1 gives 13.
    /// </summary>
    protected virtual float CalcBonus(float value, int level, float bonus)
    {
        return value + value * bonus * level;
    }

    /// <summary>
    /// As the float form, cut to a whole number: 1 at level 4 with bonus 0.2 gives 1.
    /// </summary>
    protected virtual int CalcBonus(int value, int level, float bonus)
    {
        return (int)(value + value * bonus * level);
    }
}
