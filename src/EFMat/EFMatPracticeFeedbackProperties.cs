/*
 * Practice feedback settings: how long the feedback lasts and the scene elements that show it.
 */
using TaskPattern;

namespace EFMat {
public class EFMatPracticeFeedbackProperties: ITaskTrialFeedbackProperties
{
        public float duration;
        public EFMatPracticeFeedbackViewElements viewElements;
}
}
