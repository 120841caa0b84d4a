/*
 * Adds nothing to GeneralTaskTrial; it serves as the Mot trial type.
 */
using TaskPattern;

namespace Mot{
    public class MotTaskTrial: GeneralTaskTrial{
        
    }


    
}
