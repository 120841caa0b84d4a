using TaskPattern;

namespace EFMatRuleSwitch
{
    /// <summary>Which rule the mock trial of an intro shows.</summary>
    public class EFMatRuleSwitchMockTrialViewConfig : ITaskViewConfig
    {
        public enum MockTrialType
        {
            Colors = 0,
            Shapes,
            Mixed,
        }

        public MockTrialType mockTrialType;
    }
}
