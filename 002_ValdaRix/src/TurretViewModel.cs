/// <summary>
/// A turret is a plain targeter; ParentGameRoot is set by GameRoot.Turrets.
/// </summary>
public class TurretViewModel : TargeterViewModel
{
    private GameRootViewModel _ParentGameRoot;

    public TurretViewModel(TurretControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public TurretViewModel()
    {
    }

    public virtual GameRootViewModel ParentGameRoot { get { return _ParentGameRoot; } set { _ParentGameRoot = value; } }
}
