using DorbeDex.Garrerix.Collection;
using UnityEngine;

namespace DorbeDex.Garrerix.StateMachineScripts
{
    public class LootCollectFailState : StateMachineBehaviour
    {
        //called when we exit the state in the animator
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Cleared on exit so this state's transition is not taken again right away.
            animator.SetBool(LootAnimationNode.AnimParamIDs[1], false); //set it back to unsuccessful state;
        }
    }
}
