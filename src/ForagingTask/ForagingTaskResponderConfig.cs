/*
 * A responder config that adds nothing to GeneralTaskResponderConfig; the builder fills its
 * timingConfig.
 */
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskResponderConfig : GeneralTaskResponderConfig
    {

    }
}
