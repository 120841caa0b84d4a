/*
 * Gives the Corsi task its own trial type, which adds nothing to GeneralTaskTrial.
 */
using TaskPattern;

namespace EFMatCorsi
{

    public class EFMatCorsiTaskTrial : GeneralTaskTrial
    {
    }

}
