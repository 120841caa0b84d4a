/*
 * Maps each task type to its starting level, logging an error and returning 0 for unsupported
 * types, and ties basic-navigation mode to StudyMode, which is fixed at false.
 */
using Stimuli;

namespace DorbeDex.Garrerix
{
public static class LevelControl
{
	public static int GetBaseTaskLevel(TaskType taskType)
	{
		switch (taskType)
		{
			case TaskType.NBack:
				return 1;
			case TaskType.Span:
				return 2;
			default:
				UnityEngine.Debug.LogError($"Unsupported TaskType: {taskType}");
				return 0;
		}
	}

	public static bool IsBasicNavOnly => GameModeObserver.StudyMode;
}
}
