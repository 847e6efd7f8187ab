/*
 * Binds a Facebook root view to two integer counts on its view model, sent invites and accepted
 * invites, calling an overridable handler for each when its binding is enabled.
 */
using UnityEngine;

public class FacebookRootViewViewBase : FacebookRootViewBase
{
	/// <summary>
	/// Hidden from the default inspector; setting it false makes Bind skip the SentInvites binding,
	/// so SentInvitesChanged is never wired.
	/// </summary>
	[UFRequireInstanceMethod("SentInvitesChanged")]
	[UFToggleGroup("SentInvites")]
	[HideInInspector]
	public bool _BindSentInvites = true;

	[HideInInspector]
	[UFToggleGroup("AcceptedInvites")]
	[UFRequireInstanceMethod("AcceptedInvitesChanged")]
	public bool _BindAcceptedInvites = true;

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<FacebookRootController>());
	}

	public virtual void SentInvitesChanged(int value)
	{
	}

	public virtual void AcceptedInvitesChanged(int value)
	{
	}

	public override void Bind()
	{
		base.Bind();
		if (_BindSentInvites)
		{
			ViewBindings.BindProperty<int>(this, FacebookRoot._SentInvitesProperty, SentInvitesChanged, true);
		}
		if (_BindAcceptedInvites)
		{
			ViewBindings.BindProperty<int>(this, FacebookRoot._AcceptedInvitesProperty, AcceptedInvitesChanged, true);
		}
	}
}
