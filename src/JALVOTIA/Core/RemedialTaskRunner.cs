/*
 * Task runner that skips a remedial task unless the task that just finished failed practice.
 */
using TaskPattern;

namespace JALVOTIA.Core {
	public class RemedialTaskRunner : CoreTaskRunner {
		protected override ITask NextTask(ITask currentTask) {
			if (currentTask == null) {return this.Tasks[0];}

			var next = NextTaskInList(currentTask);
			if (FailedPractice(currentTask)) { return next; }

			if (next is IRemedialTask) {
				return NextTaskInList(next);
			}
			
			return next;
		}

		protected bool FailedPractice(ITask currentTask) {
			// Only EFMat task outputs can report failed practice; any other output counts as
			// passed, so a following remedial task is skipped.
			var eftask = currentTask.TaskOutput() as EFMat.EFMatTaskOutput;
			if (eftask == null) { return false; }
			return eftask.failedPractice;
		}
	}
}
