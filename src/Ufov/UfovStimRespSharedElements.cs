/*
 * Inspector references that the spokes view builds from: spoke and slot prefabs, the container the
 * spokes are parented under, and a focus prompt container and image.
 */
using UnityEngine;
using EFMat;
using TaskPattern;
using UnityEngine.UI;

namespace Ufov
{
    public class UfovStimRespSharedElements : MonoBehaviour, ITaskViewElements
    {
        public UfovSpokesView spokes;
        public UfovSpokeElements spokePrefab;
        public UfovDistractorSlotElements slotPrefab;
        public Transform spokesContainer;
        public Transform focusResponsePromptContainer;
        public Image focusResponsePromptImage;
    }
}
