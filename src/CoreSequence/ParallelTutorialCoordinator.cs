using CoreSequence;
using UnityEngine;

namespace CoreTutorial
{
    /// <summary>
    /// Shared between a tutorial's view runner and the parallel tutorial sequence controllers: the
    /// runner pushes requests into EventQueue and the controllers run them. It is found through the
    /// context's "tutorialCoordinator" resource.
    /// </summary>
    public class ParallelTutorialCoordinator : MonoBehaviour
    {
        public TutorialSequenceEventQueue EventQueue { get; } = new TutorialSequenceEventQueue();

        /// <summary>
        /// Where the tutorial looks up the screen position of a task object by key; null when the
        /// task shares none.
        /// </summary>
        public ITutorialSceneObjectProvider SceneObjectProvider { get; set; }
    }

    public interface ITutorialSceneObjectProvider
    {
        bool TryGetScreenPositionWithKey(string key, out Vector3 screenPosition);
    }
}
