namespace ValdaRix.Enums
{
    /// <summary>
    /// Ordered: a level logs its own messages and those of every level below it.
    /// </summary>
    public enum LogLevel
    {
        None,
        Error,
        Debug,
        Verbose
    }
}
