/*
 * Runs the tutorial phase with tutorial task, task view, stimulus view and response view types. It
 * uses the empty "tutorial" dataset and five tutorial keys. Everything else comes from the
 * assessment setup.
 */
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDalbeVia {
    public class DalbeViaTutorialTaskBuilder : DalbeViaAssessmentTaskBuilder {

        protected override CoreGeneralTaskBuilder BaseBuilder () {
            return base.BaseBuilder ();
        }

        protected override GeneralTaskView UseTaskView () {
            return new SolvirelTutorialTaskView ();
        }

        protected override GeneralTask UseTask () {
            return new JalvotiaTutorialTask ();
        }

        protected override GeneralTaskView UseStimulusView () {
            return new JalvotiaTutorialStimulusView ();
        }

        protected override GeneralTaskResponseView UseResponseView () {
            return new JalvotiaTutorialResponseView ();
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros () {
            return new JalvotiaTutorialTros ();
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig () {
            JalvotiaTutorialsTrosConfig config = new JalvotiaTutorialsTrosConfig ();
            // The keys are handed to the tutorial tros in this order.
            config.tutorialKeys = new string[] { "flanker-01", "flanker-02", "flanker-03", "flanker-04", "flanker-05" };

            return config;
        }

        protected override DalbeViaDataset UseDataset (DalbeViaDataSource dataSource) {
            // This dataset has no trials, so the tutorial content comes from the keys above.
            return dataSource.DatasetWithKey ("tutorial");
        }
    }
}
