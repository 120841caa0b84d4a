/*
 * Plugs the countermanding task, views, responder, loggers, accumulator and item configurator into
 * the inherited congruency builder by overriding its factory methods. Each call to one of these
 * methods returns a new instance.
 */
using EFMatCongruency;
using EFMatCountermanding;
using TaskPattern;

namespace EFMatCountermanding
{
    public class EFMatCountermandingBaseTaskBuilder : EFMatCongruencyBaseTaskBuilder
    {
        protected override GeneralTask UseTask() { return new EFMatCountermandingTask(); }
        protected override GeneralTaskView UseTaskView() { return new EFMatCountermandingTaskView(); }
        /// <summary>
        /// View elements are null at this level. Concrete builders such as the assessment builder
        /// override these methods to supply them.
        /// </summary>
        protected override ITaskViewElements UseTaskViewElements() { return null; }

        protected override GeneralTaskView UseStimulusView() { return new EFMatCountermandingStimulusView(); }
        protected override ITaskViewElements UseStimulusViewElements() { return null; }
        
        protected override GeneralTaskResponder UseResponder() { return new EFMatCountermandingResponder(); }
        
        protected override GeneralTaskResponseView UseResponseView() { return new EFMatCountermandingResponseView(); }
        /// <summary>
        /// The timing config is cast with as. A null argument (the default) or one that is not an
        /// EFMatCongruencyTimingConfig leaves the responder's timingConfig null.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) { return new EFMatCountermandingResponderConfig() {timingConfig = timingConfig as EFMatCongruencyTimingConfig}; } 
        protected override ITaskViewElements UseResponseViewElements() { return null; }


        protected override GeneralTaskTrialLogger UseTrialLogger() { return new EFMatCountermandingTrialLogger(); }

        protected override GeneralTaskSummaryLogger UseSummaryLogger() { return new EFMatCountermandingSummaryLogger(); }
        
        protected override GeneralTaskAccumulator UseAccumulator() { return new EFMatCountermandingAccumulator(); }

        /// <summary>
        /// The key is ignored and every call yields the same configurator type. The method is
        /// virtual, so a derived builder can choose by key instead.
        /// </summary>
        protected virtual EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey) {
            return new EFMatCountermandingItemConfigurator();
        }
        
    }

}
