/*
 * Animator state behaviour that tells AnimatedLoadLevel the loading animation ended when its state
 * exits.
 */
using UnityEngine;

public class LoadAnimationEnded : StateMachineBehaviour {

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		AnimatedLoadLevel.LoadingAnimEnded();
	}

}
