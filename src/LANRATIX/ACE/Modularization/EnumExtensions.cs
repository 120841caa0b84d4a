using UnityEngine;

namespace LANRATIX.ACE.Modularization
{
	public static class EnumExtensions
	{
		//presentation extension for enum for changing the taskType into presentable names
		public static string ToPresentationName(this ACETaskType taskType)
		{
			switch (taskType)
			{
				case ACETaskType.SunAndMoonTask:
					return "Sun And Moon Task";
				case ACETaskType.UFOTask:
					return "UFO Task";
				case ACETaskType.TriangleTraceTask:
					return "Triangle Trace Task";
				// An unknown task type logs an error and returns an empty string instead of
				// throwing.
				default:
					Debug.LogError($"Unexpected TaskType: {taskType}");
					return "";
			}
		}
	}
}
