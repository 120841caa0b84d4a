/*
 * Base for tutorial completion checks. TutorialPrompt polls GetConditionSatisfied every frame
 * while it waits.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.Tutorials
{
    public abstract class ConditionEvaluator : MonoBehaviour
    {
        public abstract bool GetConditionSatisfied();
    }
}
