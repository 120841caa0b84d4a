/*
 * A practice task whose output is always a new EFMatTaskOutput marked completedOk, with its other
 * fields left at their defaults.
 */
using TaskPattern;
using UnityEngine;
namespace EFMat {
public class EFMatPracticeTask: GeneralTask, IPracticeTask
{
    
    public override ITaskOutput TaskOutput()
    {
        return new EFMatTaskOutput
        {
            completedOk = true
        };
    }
}
}
