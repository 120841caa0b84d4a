/*
 * Task-level view whose DoPresent only returns false; GetElements exposes its elements cast to
 * NewMNReadTaskViewElements.
 */
using TaskPattern;
using UnityEngine;

namespace NewMNRead
{
	public class NewMNReadTaskView : GeneralTaskView
	{
		private NewMNReadTaskViewElements _elements => base.Elements as NewMNReadTaskViewElements;
		private NewMNReadTaskViewConfig _config => base.Config as NewMNReadTaskViewConfig;
		public NewMNReadTaskViewElements GetElements => _elements;



		protected override bool DoPresent()
		{
			return false;
			
		}
	}
}
