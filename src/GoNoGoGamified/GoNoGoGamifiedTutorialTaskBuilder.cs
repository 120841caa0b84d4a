/*
 * Specializes the GoNoGo tutorial builder to use the gamified task view and its response-view
 * adapter, and it supplies no response view elements.
 */
using CoreTutorial;
using GoNoGo;
using TaskPattern;
using UnityEngine;

namespace GoNoGoGamified
{
	public class GoNoGoGamifiedTutorialTaskBuilder : GoNoGo.GoNoGoTutorialTaskBuilder
	{
		protected override GeneralTaskView UseTaskView()
		{
			return new GoNoGoGamifiedTaskView();
		}

		protected override GeneralTaskResponseView UseResponseView()
		{
			return new GoNoGoGamifiedTaskResponseViewAdapter();
		}

		protected override ITaskViewElements UseResponseViewElements()
		{
			return null;
		}
	}

}
