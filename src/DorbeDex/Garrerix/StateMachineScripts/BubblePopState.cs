using UnityEngine;

namespace DorbeDex.Garrerix.StateMachineScripts
{
    /// <summary>
    /// Clears both answer flags when the pop state is entered, so the next answer starts from
    /// neither.
    /// </summary>
    public class BubblePopState : StateMachineBehaviour
    {
        //called when we enter the state in the animator
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            //reset the animators parameters
            animator.SetBool("Correct", false);
            animator.SetBool("Incorrect", false);
        }
    }
}
