/*
 * Holds a row's player and kills labels and its animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerKillsRow : MonoBehaviour {

	public Text PlayerLabel;
	public Text KillsLabel;
	public Animator Animator;

}
