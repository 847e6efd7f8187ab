/// <summary>
/// A Unity tag that colliders are compared with (Extensions.HasTag).
/// </summary>
public class GameTag
{
    public static readonly GameTag Player = new GameTag("Player");
    public static readonly GameTag Enemy = new GameTag("Enemy");
    public static readonly GameTag Shots = new GameTag("Shots");
    public static readonly GameTag Border = new GameTag("Border");

    public string Value { get; private set; }

    private GameTag(string value)
    {
        Value = value;
    }
}
