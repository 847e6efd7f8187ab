using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Runs the Facebook commands through FacebookHelper. Facebook itself is initialized by the game
/// server client (Obvador); Init only shows the accepted invites once it is.
/// </summary>
public class FacebookRootController : FacebookRootControllerBase
{
    public override void Init(FacebookRootViewModel facebookRoot)
    {
        base.Init(facebookRoot);
        ThisObvador.Instance.DoWhenGotGameData(this, gameData => facebookRoot.AcceptedInvites = gameData.LoggedInUser.facebookInvitesAccepted, true);
    }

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

    /// <summary>
    /// Opens Facebook's request dialog once logged in; the friends it was sent to count as sent
    /// invites.
    /// </summary>
    public override void SendInvites(FacebookRootViewModel facebookRoot)
    {
        base.SendInvites(facebookRoot);
        FacebookHelper.Instance.RunAfterLogin(() => FB.AppRequest("Come play with me!", callback: result =>
        {
            var response = Json.Deserialize(result.Text) as Dictionary<string, object>;
            var to = response != null && response.ContainsKey("to") ? response["to"] as List<object> : null;
            if (result.Error == null && to != null)
            {
                facebookRoot.SentInvites += to.Count;
            }
        }));
    }

    public override void Share(FacebookRootViewModel facebookRoot)
    {
        base.Share(facebookRoot);
        FacebookHelper.Instance.ShowShareDialog();
    }
}
