/// <summary>
/// Adds no behaviour beyond the targeter's.
/// </summary>
public class EnemyController : EnemyControllerBase
{
    public override void InitializeEnemy(EnemyViewModel enemy)
    {
    }
}
