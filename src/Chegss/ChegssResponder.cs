using TaskPattern;

namespace Chegss {
    /// <summary>
    /// The trial sequence's response step times the answer out, so the responder itself never does.
    /// </summary>
    public class ChegssResponder : GeneralTaskResponder {
        protected override bool CanTimeout() => false;
    }

    public class ChegssResponderConfig : GeneralTaskResponderConfig {
        public ChegssTimingConfig timingConfig;
    }
}
