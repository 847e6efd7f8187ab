/*
 * Shows a Yes/No quit prompt: Yes reports a "Quit" event and quits the application, and onNo is
 * given as both remaining callbacks.
 */
using UnityEngine;
using UnityEngine.Events;

public class QuitGamePopUp : FireLinerPopUp {

	public static void ShowQuitPopUp(
		UnityAction onNo) {
		Show<QuitGamePopUp>(
			"Quit",
			"Are you sure?",
			"Yes",
			"No",
			null,
			() => {
				ThisObvador.Instance.ReportEvent("Quit");
				Application.Quit();
			},
			onNo,
			onNo).AddDismissActionToNoButton();
	}

}
