/*
 * Shows or hides its object at Awake using a countdown stored in PlayerPrefs, keyed by name if no
 * key is given.
 */
using UnityEngine;

public class OneTimeByPrefs : MonoBehaviour {

	public string PrefsKey;
	public int TimeToShow = 1;
	public bool InitialState = true;

	protected void Awake() {
		PrefsKey = string.IsNullOrEmpty(PrefsKey) ? "once_" + name : PrefsKey;
		var currentCount = PlayerPrefs.GetInt(PrefsKey, TimeToShow);
		if (currentCount > 0) {
			PlayerPrefs.SetInt(PrefsKey, currentCount - 1);
		}
		// With TimeToShow 1 and InitialState true, the first run shows the object (count 1, saved
		// 0) and later runs hide it; false inverts this.
		gameObject.SetActive(InitialState ? currentCount > 0 : currentCount <= 0);
	}

}
