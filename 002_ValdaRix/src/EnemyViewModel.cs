/// <summary>
/// An enemy targeter. ParentGameRoot and ParentLevel are plain fields set by the collections that
/// hold the enemy.
/// </summary>
public class EnemyViewModel : EnemyViewModelBase
{
    private GameRootViewModel _ParentGameRoot;
    private LevelViewModel _ParentLevel;

    public EnemyViewModel(EnemyControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public EnemyViewModel()
    {
    }

    public virtual bool IsBoss
    {
        get { return _IsBossProperty.Value; }
        set { _IsBossProperty.Value = value; }
    }

    public virtual GameRootViewModel ParentGameRoot { get { return _ParentGameRoot; } set { _ParentGameRoot = value; } }
    public virtual LevelViewModel ParentLevel { get { return _ParentLevel; } set { _ParentLevel = value; } }
}
