/*
 * Social panel that handles login and shows invite counts, shown and hidden through the animator
 * bool IsShown. When showing, SetVisibility either finishes login if a session already exists or
 * reveals the login button, and registers the panel as the back-button handler. Hiding unregisters
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using Invert.MVP;
using Facebook.MiniJSON;

/// <summary>
/// Extends the FacebookRootView to provide extended behaviour.
/// </summary>
public class FacebookRootView : FacebookRootViewViewBase, IActiveBackButtonHandler
{
    public Animator Animator;

    public Text AcceptedInvites;

    public Button LoginButton;

    public override void SentInvitesChanged(int sentInvites)
    {
        base.SentInvitesChanged(sentInvites);
    }
    public override void AcceptedInvitesChanged(int acceptedInvites)
    {
        base.AcceptedInvitesChanged(acceptedInvites);
        AcceptedInvites.text = "Accepted Invites: " + acceptedInvites;
    }

    public void SetVisibility(bool isVisible)
    {
        // The object is activated even when hiding so the hide animation can play. OnAnimationEdge
        // deactivates it once IsShown is false.
        gameObject.SetActive(true);
        Animator.SetBool("IsShown", isVisible);

        if (isVisible)
        {
            if (FB.IsLoggedIn)
            {
                OnLoggedInToFacebook();
            }
            else
            {
                LoginButton.gameObject.SetActive(true);
            }

            BackButtonManager.Instance.SetActiveBackButtonHandler(this);
        }
        else
        {
            BackButtonManager.Instance.RemoveActiveBackButtonHandler(this);
        }
    }

    private void OnLoggedInToFacebook()
    {
        LoginButton.gameObject.SetActive(false);
        // Hides the login button and passes the access token to the ThisObvador login handler.
        ThisObvador.Instance.FacebookLoginHandler(FB.AccessToken);
    }

    public void LoginToFacebook()
    {
       FacebookHelper.Instance.RunAfterLogin(OnLoggedInToFacebook);
    }

    public void OnAnimationEdge()
    {
        if (!Animator.GetBool("IsShown"))
        {
            gameObject.SetActive(false);
        }
    }

    public void HandleBackButton()
    {
        SetVisibility(false);
    }
}
