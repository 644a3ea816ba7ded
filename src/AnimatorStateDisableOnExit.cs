/*
 * Deactivates the animated GameObject whenever the Animator exits the state carrying this
 * behaviour.
 */
using UnityEngine;
public class AnimatorStateDisableOnExit : StateMachineBehaviour {
    public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.gameObject.SetActive(false);
    }
}
