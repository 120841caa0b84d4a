/*
 * Empty config type for the task view.
 */
using TaskPattern;

namespace NewMNRead
{
	public class NewMNReadTaskViewConfig : ITaskViewConfig
	{
	}
}
