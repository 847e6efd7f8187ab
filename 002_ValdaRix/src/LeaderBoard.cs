/// <summary>
/// Holds a leaderboard's name and code as two plain strings.
/// </summary>
public class LeaderBoard
{
    public string name;

    public string code;
}
