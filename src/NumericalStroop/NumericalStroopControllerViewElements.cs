/*
 * Scene component that gives the controller the engine it starts in Begin.
 */
using UnityEngine;

namespace NumericalStroop
{
    public class NumericalStroopControllerViewElements : MonoBehaviour
    {
        public NumericalStroopEngine tempTaskEngine;
    }
}
