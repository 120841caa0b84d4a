/*
 * Stimulus builder class that declares no members of its own.
 */
namespace TaskPattern
{
    public class GeneralTaskStimulusBuilder : ITaskStimulusBuilder
    {
        
    }
}
