using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoSimpleRTTaskRunner : GoNoGoTaskRunner
    {
        private bool remedialEnabled = false;
        /// <summary>
        /// -1 means unset. The skip loop runs no times for zero or less.
        /// </summary>
        private int remainingRemedialAttempts = -1;

        /// <summary>
        /// When currentTask is null, sequencing starts from the first task. With remedial enabled,
        /// a failed practice uses one attempt and moves to the next task, which is a remedial
        /// round. A pass skips the tasks of the remaining attempts. Example: with 2 attempts, fail
        /// practice, then pass the first remedial, and one task is skipped.
        /// </summary>
        protected override ITask NextTask(ITask currentTask)
        {
            if (currentTask == null)
                return TaskAtIndex(0);

            ITask nextTask = NextTaskInList(currentTask);

            if (remedialEnabled) {
                if (FailedPractice(currentTask)) {
                    remainingRemedialAttempts--; // jump to remedial
                    return nextTask;
                } else {
                    for (int i = 0; i < remainingRemedialAttempts; i++) { // skip any remaining remedial trials
                        nextTask = NextTaskInList(nextTask);
                    }
                    return nextTask;
                }
            } else {
                return base.NextTask(currentTask);
            }
        }

        /// <summary>
        /// An output of any other type counts as passed.
        /// </summary>
        protected override bool FailedPractice(ITask currentTask)
        {
            var output = currentTask.TaskOutput() as EFMat.EFMatTaskOutput;
            if (output == null) return false;
            else return output.failedPractice;
        }

        /// <summary>
        /// Call this before sequencing starts. The skip count assumes attempts matches the remedial
        /// tasks placed after practice.
        /// </summary>
        public void InitializeRemedial(bool enabled, int attempts)
        {
            remedialEnabled = enabled;
            remainingRemedialAttempts = attempts;
        }
    }
}
