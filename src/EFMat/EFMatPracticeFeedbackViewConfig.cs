/*
 * Config for practice feedback: whether the response was correct, and a duration.
 */
using TaskPattern;

namespace EFMat{
    
public class EFMatPracticeFeedbackViewConfig: ITaskViewConfig
{

    public bool isCorrect;
    public float duration;
    
}
}
