/*
 * Back2 trial type adding nothing to GeneralTaskTrial.
 */
using TaskPattern;

namespace NewBack2
{
    public class Back2TaskTrial : GeneralTaskTrial
    {}
}
