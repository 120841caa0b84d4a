/*
 * Scene references: the container, plus the stimulus and response element groups.
 */
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;

        public MNReadStimulusViewElements stimulusViewElements;
        public MNReadResponseViewElements responseViewElements;
    }
}
