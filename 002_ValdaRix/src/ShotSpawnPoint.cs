/*
 * Marker component whose Start and Update are empty.
 */
using UnityEngine;

public class ShotSpawnPoint : MonoBehaviour {

	private void Start() {
	}

	private void Update() {
	
	}
}
