/*
 * Practice stage without an intro: every practice builder setting is kept, but the intro activity,
 * its config, view and view elements are all null.
 */
using Stimuli;
using TaskPattern;
using UnityEngine;
using CircularQueue;
using CoreSequence;
using EFMat;

namespace EFMatFluency
{
    public class EFMatFluencyPracticeOnlyTaskBuilder : EFMatFluencyPracticeTaskBuilder
    {

        protected override ITaskActivity UseTaskIntro()
        {
            return null;
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return null;
        }

        protected override TaskPattern.ITaskView UseTaskIntroView() {
            return null;
        }


        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return null;
        }

    }

}
