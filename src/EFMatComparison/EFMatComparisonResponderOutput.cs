/*
 * Responder output that adds the tap time stamp to the general output fields.
 */
using TaskPattern;

namespace EFMatComparison
{
	public class EFMatComparisonResponderOutput : GeneralTaskResponderOutput
    {
		public double responseTime;
    }
}
