/*
 * Scene references for the flanker response view: the two answer buttons and the camera used to
 * position them.
 */
using EFMatCongruency;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseViewElements : EFMatCongruencyResponseViewElements
    {
        public EFMatFlankerResponseItemViewElements responseA;
        public EFMatFlankerResponseItemViewElements responseB;

        public Camera cam;
    }
}
