/*
 * Clears the bool at index 2 of Player.AnimParamIDs when the animator leaves the state this
 * behaviour is attached to.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.StateMachineScripts
{
    public class PlayerHurtState : StateMachineBehaviour
    {
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.SetBool(Player.AnimParamIDs[2], false);
        }
    }
}
