/// <summary>
/// An achievement: Name is what the user data stores, PlatformId what the social platform reports.
/// The platform ids are not known, so each one is its Name.
/// </summary>
public class AchievementID
{
    public static readonly AchievementID FirstWin = new AchievementID("FirstWin");
    public static readonly AchievementID Level_20 = new AchievementID("Level_20");
    public static readonly AchievementID Level_50 = new AchievementID("Level_50");
    public static readonly AchievementID Level_100 = new AchievementID("Level_100");
    public static readonly AchievementID Kills_10 = new AchievementID("Kills_10");
    public static readonly AchievementID Kills_100 = new AchievementID("Kills_100");
    public static readonly AchievementID DoubleKill = new AchievementID("DoubleKill");
    public static readonly AchievementID TripleKill = new AchievementID("TripleKill");

    public string Name { get; private set; }
    public string PlatformId { get; private set; }

    private AchievementID(string name)
    {
        Name = name;
        PlatformId = name;
    }
}
