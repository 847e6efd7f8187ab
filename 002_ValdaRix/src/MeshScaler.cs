/*
 * When its flag is set, rescales the object every frame so its width follows the main camera's
 * aspect.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class MeshScaler : MonoBehaviour {

	public bool resizeOnUpdate;

	protected void Start() {
	}

	protected void Update() {
		if (resizeOnUpdate) {
			Resize();
		}
	}

	void Resize() {
		var localScale = transform.localScale;
		// For example, y scale 2 with aspect 1.78 gives x 3.56.
		localScale.x = localScale.y * Camera.main.aspect;
		transform.localScale = localScale;
	}

}
