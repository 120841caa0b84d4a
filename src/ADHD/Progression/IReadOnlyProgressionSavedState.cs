namespace ADHD.Progression
{
	/// <summary>
	/// What the progression UI reads of the saved progress; only the controller changes it.
	/// </summary>
	public interface IReadOnlyProgressionSavedState
	{
		bool IsSessionCompleted(string sessionId);

		int GetCurrentStepIndexForSession(string sessionId);

		ProgressionScheme.Step GetCurrentStepForSession(string sessionId);
	}
}
