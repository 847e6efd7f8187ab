namespace ValdaRix.Enums
{
    /// <summary>
    /// Purchase currency, reported by member name.
    /// </summary>
    public enum ECurrency
    {
    }
}
