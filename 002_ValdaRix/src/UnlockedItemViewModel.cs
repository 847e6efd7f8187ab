/// <summary>
/// An item unlocked by beating a level. ParentGameRoot is set by GameRoot's UnlockedItems and is
/// neither saved nor loaded.
/// </summary>
public class UnlockedItemViewModel : UnlockedItemViewModelBase
{
    private GameRootViewModel _ParentGameRoot;

    public UnlockedItemViewModel(UnlockedItemControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public UnlockedItemViewModel()
    {
    }

    public virtual GameRootViewModel ParentGameRoot
    {
        get { return _ParentGameRoot; }
        set { _ParentGameRoot = value; }
    }
}
