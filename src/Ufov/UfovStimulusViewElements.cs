/*
 * Inspector references for the stimulus view: the container it scales, tap-to-start controls,
 * shared spoke elements, and the focus, field, mask and fixation images.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace Ufov
{
    public class UfovStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public GameObject tapToStartContainer;
        public Button buttonTapToStart;
        public UfovStimRespSharedElements sharedElements;
        public UfovSpokeElements spokePrefab;
        public UfovDistractorSlotElements slotPrefab;
        public Image focus;
        public Image field;
        public Image visualMask;
        public Image fixation;
        public Transform spokesContainer;

    }
}
