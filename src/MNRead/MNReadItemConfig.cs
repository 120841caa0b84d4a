/*
 * Stimulus and response texts for one trial; responseAText defaults to "Next".
 */
using RALNOFEN.Mathematics;

namespace MNRead
{
	public class MNReadItemConfig
	{
		public string stimText;
		
		public string responseBText;

		public string responseAText = "Next";
	}
}
