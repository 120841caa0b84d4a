using JALVOTIA.Core;
using NewMuriHub;

namespace NewVelveTor
{
	/// <summary>
	/// Routes this task through its tasks provider and the remedial task runner; a hub can run it
	/// as one of its parts.
	/// </summary>
	public class VelveTorTaskController : MuriRoutedController
	{
		protected override ITasksProvider CreateTasksProvider()
		{
			return new VelveTorTasksProvider();
		}

		protected override ITaskRunner CreateTaskRunner()
		{
			return new RemedialTaskRunner();
		}
	}
}
