/// <summary>
/// Base controller for the Facebook view model. The command handlers do nothing unless a subclass
/// overrides them.
/// </summary>
public abstract class FacebookRootControllerBase : Controller
{
    public override ViewModel CreateEmpty()
    {
        return new FacebookRootViewModel(this, true);
    }

    public virtual void Init(FacebookRootViewModel facebookRoot)
    {
    }

    public virtual void Login(FacebookRootViewModel facebookRoot)
    {
    }

    public virtual void Logout(FacebookRootViewModel facebookRoot)
    {
    }

    public virtual void SendInvites(FacebookRootViewModel facebookRoot)
    {
    }

    public virtual void Share(FacebookRootViewModel facebookRoot)
    {
    }
}
