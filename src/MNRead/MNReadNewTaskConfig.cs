/*
 * Bundles the MNRead settings that panels, the tasks provider and builders pass along. These are
 * the data source and chosen dataset, which the assessment builder fills in, the parsed stimulus
 * set and the tutorial and assessment switches. It also carries the logging meta and timing config
 * read by the task and its loggers.
 */
using Algorithm.ItemSelector;
using RALNOFEN.Audio;
using RALNOFEN.IO;
using RALNOFEN.Utility;
using Downloadable;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadNewTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource
    {
        public MNReadDataSource dataSource;
        public MNReadDataset dataset;
        public MNReadStimulusSet stimulusSet;
        public bool enableAssessment;
        public bool enableTutorial;
        public string datasetId;
        public string trialJsonFile;
        public double stimulusVerticalOffset;

        public ICoreTaskLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }
    }
}
