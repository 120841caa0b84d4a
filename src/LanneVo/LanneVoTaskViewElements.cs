using JALVOTIA;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTaskViewElements: SquaredTaskViewElements
	{
	}
}
