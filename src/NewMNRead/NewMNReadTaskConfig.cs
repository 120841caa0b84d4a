/*
 * Holds the settings for the NewMNRead task: builder config, dataset and its id, the raw
 * downloaded task data, the tutorial switch and the stimulus display options. It also carries the
 * logging meta, the timing config and an item selector. Implementing ITaskTimingConfigSource
 * exposes TimingConfig to code that reads timing through that interface.
 */
using RALNOFEN.General.Algorithms;
using RALNOFEN.General.Algorithms.Staircase;
using TaskPattern;
using UnityEngine;
using RALNOFEN.Parameters;
using NewMNRead;
using Downloadable;
using JALVOTIA.Core;
using Algorithm.ItemSelector;

namespace NewMNRead
{
	public class NewMNReadTaskConfig : ITaskConfig, ITaskTimingConfigSource
	{
		public NewMNReadTaskBuilderConfig BuilderConfig { get; set; }
        public NewMNReadTaskDataset Dataset { get; set; }
        public string DatasetId { get; set; }
        public IDownloadable RawDownloadedTaskData { get; set; }
        public bool UseTutorial { get; set; }
        public INewMNReadStimulusDisplayOptions StimulusDisplayOptions { get; set; }
		public ICoreTaskLoggingMeta LoggingMeta { get; set; }
		public ITaskTimingConfig TimingConfig { get; set; }
		public IItemSelector ItemSelector { get; set; }
	}
}
