using DorbeDex.Garrerix.Collection;
using UnityEngine;

namespace DorbeDex.Garrerix.StateMachineScripts
{
    public class LootCollectSuccessState : StateMachineBehaviour
    {
        //called when we exit the state in the animator
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Cleared on exit so the success transition is not taken again right away.
            animator.SetBool(LootAnimationNode.AnimParamIDs[0], false); //set the successParamID back to false;
        }
    }
}
