/*
 * Feedback flags: which of the collectible and navigation results exist, whether each was correct,
 * and ShouldCollect.
 */
using UnityEngine;
using PolyRules;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskFeedbackProperties : ITaskTrialFeedbackProperties
    {
        public bool HasCollectibleResult;
        public bool CollectibleCorrect;
        public bool HasNavResult;
        public bool NavCorrect;
        public bool ShouldCollect;
    }
}
