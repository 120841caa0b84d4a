/*
 * Task view that reads its elements as MNReadTaskControllerViewElements.
 */
using TaskPattern;

namespace MNRead
{
	public class MNReadTaskControllerView : GeneralTaskView
	{
		private MNReadTaskControllerViewElements _elements => base.Elements as MNReadTaskControllerViewElements;
	}
}
