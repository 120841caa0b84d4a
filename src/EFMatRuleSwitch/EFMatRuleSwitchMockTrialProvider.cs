using EFMat;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// Supplies the rule-switch mock trial view, created once; its config names the rule shown.
    /// </summary>
    public class EFMatRuleSwitchMockTrialProvider : MockTrialProvider
    {
        protected override void CreateView()
        {
            if (View == null)
            {
                View = new EFMatMockTrialView();
            }
        }
    }

    /// <summary>
    /// Creates the rule-switch tutorial activity once and reuses it afterwards.
    /// </summary>
    public class EFMatRuleSwitchMockTrialActivityProvider : MockTrialActivityProvider
    {
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                Activity = new MockTrialActivity();
            }
        }
    }
}
