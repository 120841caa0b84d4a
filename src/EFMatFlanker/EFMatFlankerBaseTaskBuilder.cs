/*
 * Supplies the flanker parts that the flanker task builders share: the task and trial sequence
 * controller, stimulus and response views, loggers and the accumulator. It also maps a stimulus
 * type to a string key, and that key to an item configurator. The intro and the stimulus and
 * response view elements return null here, and derived builders override them where a stage needs
 * them.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerBaseTaskBuilder : EFMatCongruencyBaseTaskBuilder
    {
        // Task

        protected override ITaskActivity UseTaskIntro() { return null; } // Also, see splash

        protected override GeneralTask UseTask() { return new EFMatFlankerTask(); }

        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new EFMatFlankerTrialSequenceController();
        }

        // Stimulus

        protected override GeneralTaskView UseStimulusView() { return new EFMatFlankerStimulusView(); }

        protected override ITaskViewElements UseStimulusViewElements() { return null; }

        // Response

        protected override GeneralTaskResponseView UseResponseView() { return new EFMatFlankerResponseView(); }

        protected override ITaskViewElements UseResponseViewElements() { return null; }

        // Log

        protected override GeneralTaskTrialLogger UseTrialLogger() { return new EFMatFlankerTrialLogger(); }

        protected override GeneralTaskSummaryLogger UseSummaryLogger() { return new EFMatFlankerSummaryLogger(); }

        protected override GeneralTaskAccumulator UseAccumulator() { return new EFMatFlankerAccumulator(); }

        // Item Configurator

        protected virtual EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            var itemConfigurator = default(EFMatCongruencyItemConfigurator);
            // Both checks run, but the keys differ, so at most one assigns; any other key,
            // including "max", leaves the result null.
            if ("arrows" == stimTypeKey) { itemConfigurator = new EFMatFlankerItemConfiguratorArrows(); }
            if ("catsanddogs" == stimTypeKey) { itemConfigurator = new EFMatFlankerItemConfiguratorCatsAndDogs(); }
            return itemConfigurator;
        }

        protected virtual string StimTypeToKey(EFMatCongruencyDatasetItem.StimType stimType)
        {
            var key = default(string);
            switch (stimType)
            {
                case EFMatCongruencyDatasetItem.StimType.Shapes: key = "arrows"; break;
                case EFMatCongruencyDatasetItem.StimType.CatsAndDogs: key = "catsanddogs"; break;
                // Any stim type other than Shapes and CatsAndDogs ends up here, and the resulting
                // key then selects no item configurator.
                default: key = "max"; break;
            }
            return key;
        }
    }
}
