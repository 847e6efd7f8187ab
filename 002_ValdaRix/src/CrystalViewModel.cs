/// <summary>
/// A collectible crystal. Collecting it credits BaseAmount plus ComboBonus (see LevelController).
/// </summary>
public class CrystalViewModel : CrystalViewModelBase
{
    public CrystalViewModel(CrystalControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    public CrystalViewModel()
    {
    }

    public virtual int BaseAmount
    {
        get { return _BaseAmountProperty.Value; }
        set { _BaseAmountProperty.Value = value; }
    }

    public virtual int ComboBonus
    {
        get { return _ComboBonusProperty.Value; }
        set { _ComboBonusProperty.Value = value; }
    }

    /// <summary>
    /// The property is settable, which lets WireCommands replace the command; the command carries
    /// this crystal as its sender.
    /// </summary>
    public virtual CommandWithSender<CrystalViewModel> Collect { get { return _Collect; } set { _Collect = value; } }

    protected override void WireCommands(Controller controller)
    {
        // The cast uses as, so a controller that does not derive from CrystalControllerBase gives
        // null and the next line throws.
        var c = controller as CrystalControllerBase;
        // Collect hands this crystal to the controller's Collect, so one controller can serve
        // every crystal.
        Collect = new CommandWithSender<CrystalViewModel>(this, c.Collect);
    }
}
