/*
 * When an animator state is entered, marks the character singleton as not busy.
 */
using UnityEngine;

public class NotBusy : StateMachineBehaviour
{
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		SingletonMonobeh<Character>.Instance.SetNotBusy();
	}
}
