/*
 * Satisfied only on the frame the left mouse button goes down, so a held button counts once.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.Tutorials
{
    public class JumpTester : ConditionEvaluator
    {
        [SerializeField] Player player;
        public override bool GetConditionSatisfied()
        {
            return Input.GetMouseButtonDown(0);
        }
    }
}
