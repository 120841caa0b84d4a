using TaskPattern;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTaskView: JALVOTIA.SolvirelTaskView
	{
		/// <summary>
		/// These casts return null when Elements or Config is of another type.
		/// </summary>
		private LanneVoTaskViewElements _elements
		{
			get { return Elements as LanneVoTaskViewElements; }
		}

		private LanneVoTaskViewConfig _config
		{
			get { return Config as LanneVoTaskViewConfig; }
		}
	}
}
