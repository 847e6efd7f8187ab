/*
 * Starts an asynchronous load of the named scene, at Start when AutoLoad is set or from a click
 * handler.
 */
using UnityEngine;

public class LoadLevelAsync : MonoBehaviour {

	public string SceneName;

	public bool AutoLoad;

	protected void Start() {
		if (AutoLoad) {
			LoadSelectedLevel();
		}
	}

	public void OnClick() {
		LoadSelectedLevel();
	}

	void LoadSelectedLevel() {
		Application.LoadLevelAsync(SceneName);
	}

}
