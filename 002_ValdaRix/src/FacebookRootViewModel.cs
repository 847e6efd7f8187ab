/// <summary>
/// Facebook session commands and the invite counters shown by FacebookRootView.
/// </summary>
public class FacebookRootViewModel : FacebookRootViewModelBase
{
    public FacebookRootViewModel(FacebookRootControllerBase controller, bool initialize = true) : base(controller, initialize)
    {
    }

    /// <summary>
    /// SentInvites grows by the recipient count reported back by the request dialog, and
    /// AcceptedInvites is replaced with the server's count.
    /// </summary>
    public virtual int SentInvites
    {
        get { return _SentInvitesProperty.Value; }
        set { _SentInvitesProperty.Value = value; }
    }

    public virtual int AcceptedInvites
    {
        get { return _AcceptedInvitesProperty.Value; }
        set { _AcceptedInvitesProperty.Value = value; }
    }

    /// <summary>
    /// Every command is settable, so WireCommands can replace it; each one carries this model as
    /// its sender.
    /// </summary>
    public virtual CommandWithSender<FacebookRootViewModel> Init { get { return _Init; } set { _Init = value; } }
    public virtual CommandWithSender<FacebookRootViewModel> Login { get { return _Login; } set { _Login = value; } }
    public virtual CommandWithSender<FacebookRootViewModel> Logout { get { return _Logout; } set { _Logout = value; } }
    public virtual CommandWithSender<FacebookRootViewModel> SendInvites { get { return _SendInvites; } set { _SendInvites = value; } }
    public virtual CommandWithSender<FacebookRootViewModel> Share { get { return _Share; } set { _Share = value; } }

    protected override void WireCommands(Controller controller)
    {
        // Because of the as cast, a controller that does not derive from
        // FacebookRootControllerBase gives null, and the first binding below then throws.
        var c = controller as FacebookRootControllerBase;
        // Each command pairs this model with the controller handler of the same name, so invoking
        // Login calls the controller's Login with this model.
        Init = new CommandWithSender<FacebookRootViewModel>(this, c.Init);
        Login = new CommandWithSender<FacebookRootViewModel>(this, c.Login);
        Logout = new CommandWithSender<FacebookRootViewModel>(this, c.Logout);
        SendInvites = new CommandWithSender<FacebookRootViewModel>(this, c.SendInvites);
        Share = new CommandWithSender<FacebookRootViewModel>(this, c.Share);
    }
}
