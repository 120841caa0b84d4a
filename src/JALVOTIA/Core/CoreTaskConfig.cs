namespace JALVOTIA.Core {
	/// <summary>
	/// Concrete ICoreTaskConfig: the trial count its builder plans.
	/// </summary>
	public class CoreTaskConfig : ICoreTaskConfig {
		/// <summary>
		/// How many trials the task runs; its builder sets it from the dataset it hands the task.
		/// </summary>
		public int plannedTrialCount;

		public virtual int GetTrialCount() {
			return plannedTrialCount;
		}
	
	}
}
