/*
 * Bundles the scheme, session id, saved progress and session counters that the progression UI
 * reads.
 */
namespace ADHD.Progression
{
	public class ProgressionUIConfig
	{
		public ProgressionScheme progressionScheme;
		public string progressionSessionId;
		public IReadOnlyProgressionSavedState savedState;
		public int progressCurSessionNumber;
		public int progressMaxSessionNumber;
	}
}
