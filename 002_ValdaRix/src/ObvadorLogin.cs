/*
 * Runs once on start: if ThisObvador's shared instance is already logged in, it loads the scene
 * named in NextScene at once; otherwise it logs in first and loads that scene on success. A failed
 * login shows a popup whose button reruns this same check.
 */
using System;
using ValdaRix.Enums;
using UnityEngine;

public class ObvadorLogin : MonoBehaviour {

	[ScenePickerAttribute]
	public string NextScene;

	// Use this for initialization
	protected void Start () {
		LoginToObvador();
	}

	void LoginToObvador()
	{
		if(ThisObvador.Instance.IsLoggedIn)
		{
			LoadNextScene();
		}
		else
		{
			ThisObvador.Instance.Login(null, LoadNextScene, OnLoginError);
		}
	}

    void OnLoginError(Exception ex)
    {
		// Retrying goes through LoginToObvador, not Login, so the logged-in state is checked again
		// first.
		ShowLogInFailedMessage("Login Failed!", "Could not login to game server", "Try again", () => { LoginToObvador(); }).AutoDismissByOverlay = false;
    }

    protected virtual PopUpMessage ShowLogInFailedMessage(string title, string message, string yesText,UnityEngine.Events.UnityAction action)
    {
        return PopUpMessage.Show(title, message, yesText, null, null, action,null,default(UnityEngine.Events.UnityAction), null);
    }
	void LoadNextScene()
	{
		Application.LoadLevelAsync(NextScene);
	}
}
