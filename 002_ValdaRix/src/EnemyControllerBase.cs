/// <summary>
/// An enemy is a targeter; targeter initialization runs before enemy setup.
/// </summary>
public abstract class EnemyControllerBase : TargeterController
{
    public override ViewModel CreateEmpty()
    {
        return new EnemyViewModel(this, true);
    }

    public override void Initialize(ViewModel viewModel)
    {
        base.Initialize(viewModel);
        InitializeEnemy((EnemyViewModel)viewModel);
    }

    public abstract void InitializeEnemy(EnemyViewModel enemy);
}
