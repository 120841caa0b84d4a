/*
 * Adds the flanker timing settings to the general responder settings.
 */
using TaskPattern;

namespace NewDalbeVia
{
	public class DalbeViaResponderConfig : GeneralTaskResponderConfig
	{
		public DalbeViaTimingConfig timingConfig;
	}
}
