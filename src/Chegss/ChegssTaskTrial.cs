/*
 * Chegss trial type; it adds nothing to GeneralTaskTrial.
 */
using TaskPattern;

namespace Chegss {
    public class ChegssTaskTrial: GeneralTaskTrial {
    }
}
