/// <summary>
/// Runs the Facebook commands through FacebookHelper. Facebook itself is initialized by the game
/// server client (Obvador), so Init adds nothing; no invite dialog exists in the game's code.
/// </summary>
public class FacebookRootController : FacebookRootControllerBase
{
    /// <summary>
    /// After the Facebook login the game server is told of it (it rewards the inviter) and syncs the
    /// user; the accepted invites it reports are shown, and those not yet rewarded are paid.
    /// </summary>
    public override void Login(FacebookRootViewModel facebookRoot)
    {
        base.Login(facebookRoot);
        FacebookHelper.Instance.RunAfterLogin(() =>
        {
            ThisObvador.Instance.RegisterAsSyncListener(this, _ =>
            {
                facebookRoot.AcceptedInvites = ThisObvador.Instance.LoggedInUser.facebookInvitesAccepted;
                ThisObvador.Instance.RewardInvites();
            }, true);
            ThisObvador.Instance.FacebookLoginHandler(FB.AccessToken);
        });
    }

    public override void Logout(FacebookRootViewModel facebookRoot)
    {
        base.Logout(facebookRoot);
        FacebookHelper.Instance.CallFBLogout();
    }

    public override void Share(FacebookRootViewModel facebookRoot)
    {
        base.Share(facebookRoot);
        FacebookHelper.Instance.ShowShareDialog();
    }
}
