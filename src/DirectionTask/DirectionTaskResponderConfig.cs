/*
 * Responder config extended with a flag that turns trial timeouts on.
 */
using TaskPattern;

namespace DirectionTask
{
    public class DirectionTaskResponderConfig : GeneralTaskResponderConfig
    {
        public bool UseTimeOut { get; set; }
    }
}
