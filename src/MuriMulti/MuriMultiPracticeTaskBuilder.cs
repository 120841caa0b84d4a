/*
 * Variants of the assessment task builder, one per block the provider can build. Each overrides
 * the task to run, the keyed dataset it fetches from MuriMultiDataSource, and the tutorial object
 * with its tutorial keys. Practice and Practice2 also set a simple sequence sized to the dataset's
 * trial count and pass false to the task view config; the remedial builders inherit that setup
 * from the practice builder.
 */
using NewMuriHub;
using UnityEngine;
using RALNOFEN.MuriCore;
using RALNOFEN.MuriCore.Tasks.AXCPT;
using RALNOFEN.Tasks.TaskPattern;
using RALNOFEN.LogIO; //TP
using Ralnofen.Debug; //MTLog
using RALNOFEN.MuriCore.Tasks.AXCPT.DashboardSummary;
using RALNOFEN.MuriCore.Tasks.AXCPT.SessionAggregateSummary;
using RALNOFEN.MuriCore.Tasks.StopSignal;
using RALNOFEN.MuriCore.Tasks.AntiSaccade;
using AXCPTall = RALNOFEN.MuriCore.Tasks.AXCPT;
using RALNOFEN.MuriCore.Tasks.Switch;

namespace NewMuriMulti
{
    public class MuriMultiPractice2TaskBuilder : MuriMultiAssessmentTaskBuilder
    {
        protected override JALVOTIA.Core.CoreGeneralTaskBuilder BaseBuilder()
        {
            JALVOTIA.Core.CoreGeneralTaskBuilder builder = base.BaseBuilder();
            // The sequence length is the trial count of the dataset already on the task config, so
            // that dataset must be set before BaseBuilder runs.
            int length = _taskConfig.dataset.Trials.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(length));
            builder.SetTaskViewConfig(UseTaskViewConfig(false));
            return builder;
        }

        protected override TaskPattern.GeneralTask UseTask()
        {
            return new MuriMultiPractice2Task();
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            // Fetches the block built from fixedPractice2Trials.
            MuriMultiDataset dataset = dataSource.DatasetWithKey("practice2");
            return dataset;
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
        {
            return new JALVOTIA.Core.MuriTutorialTros();
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            JALVOTIA.Core.MuriTutorialsTrosConfig config = new JALVOTIA.Core.MuriTutorialsTrosConfig();
            // Practice2 passes the same tutorial key as the first practice builder.
            config.tutorialKeys = new[] { "practice" };
            return config;
        }
    }
    public class MuriMultiPracticeTaskBuilder : MuriMultiAssessmentTaskBuilder
    {
        protected override JALVOTIA.Core.CoreGeneralTaskBuilder BaseBuilder()
        {
            JALVOTIA.Core.CoreGeneralTaskBuilder builder = base.BaseBuilder();
            // Same setup as Practice2: a sequence over every trial in the dataset.
            int length = _taskConfig.dataset.Trials.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(length));
            builder.SetTaskViewConfig(UseTaskViewConfig(false));
            return builder;
        }

        protected override TaskPattern.GeneralTask UseTask()
        {
            return new MuriMultiPracticeTask();
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            // Fetches the block built from fixedPracticeTrials, which has the same item selection
            // as remedial.
            MuriMultiDataset dataset = dataSource.DatasetWithKey("practice");
            return dataset;
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
        {
            return new JALVOTIA.Core.MuriTutorialTros();
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            JALVOTIA.Core.MuriTutorialsTrosConfig config = new JALVOTIA.Core.MuriTutorialsTrosConfig();
            config.tutorialKeys = new[] { "practice" };
            return config;
        }
    }

    /// <summary>
    /// Inherits the practice BaseBuilder, so it sequences every trial in the remedial2 block, which
    /// holds the same items as practice2.
    /// </summary>
    public class MuriMultiRemedial2TaskBuilder : MuriMultiPracticeTaskBuilder
    {
        protected override TaskPattern.GeneralTask UseTask()
        {
            return new MuriMultiRemedial2Task();
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            MuriMultiDataset dataset = dataSource.DatasetWithKey("remedial2");
            return dataset;
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
        {
            return new JALVOTIA.Core.MuriTutorialTros();
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            JALVOTIA.Core.MuriTutorialsTrosConfig config = new JALVOTIA.Core.MuriTutorialsTrosConfig();
            config.tutorialKeys = new[] { "remedial" };
            return config;
        }
    }
    /// <summary>
    /// Differs from the practice builder only in its task, the remedial block and the remedial
    /// tutorial key.
    /// </summary>
    public class MuriMultiRemedialTaskBuilder : MuriMultiPracticeTaskBuilder
    {
        protected override TaskPattern.GeneralTask UseTask()
        {
            return new MuriMultiRemedialTask();
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            MuriMultiDataset dataset = dataSource.DatasetWithKey("remedial");
            return dataset;
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
        {
            return new JALVOTIA.Core.MuriTutorialTros();
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            JALVOTIA.Core.MuriTutorialsTrosConfig config = new JALVOTIA.Core.MuriTutorialsTrosConfig();
            config.tutorialKeys = new[] { "remedial" };
            return config;
        }
    }



    /// <summary>
    /// Keeps the assessment builder's base setup and fetches the block under the configured dataset
    /// id, built from fixedTrials. Both tutorial overrides return null.
    /// </summary>
    public class MuriMultiTaskOnlyTaskBuilder : MuriMultiAssessmentTaskBuilder
    {
        protected override TaskPattern.GeneralTask UseTask()
        {
            return new MuriMultiTaskOnlyTask();
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            MuriMultiDataset dataset = dataSource.DatasetWithKey(_taskConfig.datasetId);
            return dataset;
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
        {
            return null;
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return null;
        }
    }

    /// <summary>
    /// Runs the Jalvotia tutorial task and views over the empty tutorial dataset with one tutorial
    /// key. Its BaseBuilder override only returns the base result.
    /// </summary>
    public class MuriMultiTutorial2TaskBuilder : MuriMultiAssessmentTaskBuilder
    {
        protected override JALVOTIA.Core.CoreGeneralTaskBuilder BaseBuilder()
        {
            JALVOTIA.Core.CoreGeneralTaskBuilder builder = base.BaseBuilder();
            return builder;
        }

        protected override TaskPattern.GeneralTask UseTask()
        {
            return new JALVOTIA.JalvotiaTutorialTask();
        }

        protected override TaskPattern.GeneralTaskView UseStimulusView()
        {
            return new JALVOTIA.JalvotiaTutorialStimulusView();
        }

        protected override TaskPattern.GeneralTaskResponseView UseResponseView()
        {
            return new JALVOTIA.JalvotiaTutorialResponseView();
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
        {
            return new JALVOTIA.Core.MuriTutorialTros();
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            JALVOTIA.Core.MuriTutorialsTrosConfig config = new JALVOTIA.Core.MuriTutorialsTrosConfig();
            config.tutorialKeys = new[] { "ax-cpt-reactive-01" };
            return config;
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            MuriMultiDataset dataset = dataSource.DatasetWithKey("tutorial");
            return dataset;
        }
    }

    /// <summary>
    /// Matches the second tutorial builder except that it passes six tutorial keys.
    /// </summary>
    public class MuriMultiTutorialTaskBuilder : MuriMultiAssessmentTaskBuilder
    {
        protected override JALVOTIA.Core.CoreGeneralTaskBuilder BaseBuilder()
        {
            JALVOTIA.Core.CoreGeneralTaskBuilder builder = base.BaseBuilder();
            return builder;
        }

        protected override TaskPattern.GeneralTask UseTask()
        {
            return new JALVOTIA.JalvotiaTutorialTask();
        }

        protected override TaskPattern.GeneralTaskView UseStimulusView()
        {
            return new JALVOTIA.JalvotiaTutorialStimulusView();
        }

        protected override TaskPattern.GeneralTaskResponseView UseResponseView()
        {
            return new JALVOTIA.JalvotiaTutorialResponseView();
        }

        protected override CoreTP.ICoreTaskTros UseCoreTaskTros()
        {
            return new JALVOTIA.Core.MuriTutorialTros();
        }

        protected override CoreTP.ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            JALVOTIA.Core.MuriTutorialsTrosConfig config = new JALVOTIA.Core.MuriTutorialsTrosConfig();
            config.tutorialKeys = new[] { "ax-cpt-baseline-proactive-01", "ax-cpt-baseline-proactive-02", "ax-cpt-baseline-proactive-03", "ax-cpt-baseline-proactive-04", "ax-cpt-baseline-proactive-05", "ax-cpt-baseline-proactive-06" };
            return config;
        }

        protected override MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
        {
            MuriMultiDataset dataset = dataSource.DatasetWithKey("tutorial");
            return dataset;
        }
    }
}
