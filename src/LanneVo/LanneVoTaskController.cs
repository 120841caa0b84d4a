using JALVOTIA.Core;
using NewMuriHub;

namespace NewLanneVo
{
	/// <summary>
	/// Routes this task through its tasks provider and the remedial task runner; a hub can run it
	/// as one of its parts.
	/// </summary>
	public class LanneVoTaskController : MuriRoutedController
	{
		protected override ITasksProvider CreateTasksProvider()
		{
			return new LanneVoTasksProvider();
		}

		protected override ITaskRunner CreateTaskRunner()
		{
			return new RemedialTaskRunner();
		}
	}
}
