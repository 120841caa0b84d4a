/*
 * Holds the timing config; its selectionTime sets the response timeout in EFMatCorsiResponseView.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiResponseViewConfig : ITaskViewConfig
    {
        public EFMatCorsiTimingConfig timingConfig;
    }
}
