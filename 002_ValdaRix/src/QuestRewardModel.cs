/// <summary>
/// Carries one public integer count of currencies for a reward.
/// </summary>
public class QuestRewardModel
{
    public int Currencies;
}
