/*
 * Pairs view elements with an XRPsysBaseTaskConfig; viewElements accepts any ITaskViewElements.
 */
using TaskPattern;

namespace XRPsys
{
    public class XRPsysBaseTaskControllerConfig : ITaskControllerConfig
    {
        public ITaskViewElements viewElements;
        public XRPsysBaseTaskConfig taskConfig;
    }
}
