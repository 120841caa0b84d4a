/*
 * Task settings: logging meta and timing config as properties, plus a data source, a dataset and a
 * stimulus set key that defaults to "default".
 */
using EFMat;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadTaskConfig : ITaskConfig, IEFMatHasLoggingMeta, ITaskTimingConfigSource
    {
        public EFMatLoggingMeta LoggingMeta { get; set; }
        public ITaskTimingConfig TimingConfig { get; set; }

        public MNReadDataSource dataSource;
        public MNReadDataset dataset;
        public string stimulusSetKey = "default";
    }
}
