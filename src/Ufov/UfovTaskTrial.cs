/*
 * Task trial type that adds nothing to GeneralTaskTrial.
 */
using TaskPattern;

namespace Ufov
{
    public class UfovTaskTrial : GeneralTaskTrial
    {
    }
}
