using System;
using System.Collections.Generic;
using CoreSequence;
using CYVETIA.Core;
using Downloadable;
using JALVOTIA.Core;
using LightJson;
using TaskPattern;
using UnityEngine;

namespace CYVETIA.SMET {
	/// <summary>
	/// The settings of an SMET task: its tracks (the asset bundle and its manifest), its trial
	/// definitions and the trials to run (all, in order, when null); Dataset is set by the builder.
	/// </summary>
	public class SMETTaskConfig : ITaskConfig, ICoreTaskLoggingMetaSource {
		public ICoreTaskLoggingMeta LoggingMeta { get; set; }
		public bool TutorialMode;
		public DownloadableAssetBundle TracksAssetBundle;
		public JsonValue TracksManifestJson;
		public JsonValue TrialDefinitionsJson;
		public List<string> Trials;
		public SMETTaskDataset Dataset;
	}

	public class SMETTaskDataSourceConfig : ITaskDataSourceConfig {
		public DownloadableAssetBundle TracksAssetBundle;
		public JsonValue TracksManifestJson;
		public JsonValue TrialDefinitionsJson;
		public List<string> Trials;
	}

	/// <summary>The tracks and trials of an SMET task, as its data source read them.</summary>
	public class SMETTaskDataset : ITaskDataset {
		public DownloadableAssetBundle TracksAssetBundle { get; }
		public CYVETIAAudioTracksManifest TracksManifest { get; }
		public JsonValue TrialDefinitions { get; }
		public List<string> Trials { get; }

		public SMETTaskDataset(SMETTaskDataSourceConfig config) {
			TracksAssetBundle = config.TracksAssetBundle;
			TracksManifest = new CYVETIAAudioTracksManifest();
			foreach (JsonValue track in config.TracksManifestJson["tracks"].AsJsonArray ?? new JsonArray()) {
				TracksManifest.tracks.Add(new CYVETIAAudioTracksManifestEntry { id = track["id"].AsString, assetName = track["assetName"].AsString });
			}
			TrialDefinitions = config.TrialDefinitionsJson;
			Trials = config.Trials;
		}
	}

	/// <summary>Holds the one dataset of an SMET task under the key "default".</summary>
	public class SMETTaskDataSource : ITaskDataSource {
		private readonly Dictionary<string, SMETTaskDataset> datasets = new Dictionary<string, SMETTaskDataset>();

		public void Configure(SMETTaskDataSourceConfig config) {
			datasets.Clear();
			datasets.Add("default", new SMETTaskDataset(config));
		}

		public SMETTaskDataset DatasetWithKey(string key) => datasets.TryGetValue(key, out var dataset) ? dataset : null;
	}

	public class SMETTaskViewElements : MonoBehaviour, ITaskViewElements {
		public SMETTaskStimulusViewElements stimulusViewElements;
		public SMETTaskResponseViewElements responseViewElements;
	}

	public class SMETTaskStimulusViewElements : MonoBehaviour, ITaskViewElements {
	}

	public class SMETTaskResponseViewElements : MonoBehaviour, ITaskViewElements {
	}

	public class SMETTask : GeneralTask {
	}

	public class SMETTaskStimulusViewAdapter : GeneralTaskView {
	}

	public class SMETTaskResponseViewAdapter : GeneralTaskResponseView {
	}

	public class SMETTaskAccumulator : GeneralTaskAccumulator {
	}

	public class SMETTaskTrialLogger : GeneralTaskTrialLogger {
		protected readonly ICoreTaskLoggingMeta loggingMeta;

		public SMETTaskTrialLogger(ICoreTaskLoggingMeta loggingMeta) {
			this.loggingMeta = loggingMeta;
		}
	}

	public class SMETTaskSummaryLogger : GeneralTaskSummaryLogger {
		protected readonly ICoreTaskLoggingMeta loggingMeta;

		public SMETTaskSummaryLogger(ICoreTaskLoggingMeta loggingMeta) {
			this.loggingMeta = loggingMeta;
		}
	}

	public class SMETTaskItemConfiguratorConfig : ITaskItemConfiguratorConfig {
		public SMETTaskDataset dataset;
	}

	public class SMETTaskItemConfigurator : ITaskItemConfigurator {
		protected SMETTaskItemConfiguratorConfig config;

		public ITaskItemConfigurator Configure(ITaskItemConfiguratorConfig config) {
			this.config = config as SMETTaskItemConfiguratorConfig;
			return this;
		}
	}

	/// <summary>A trial: the stimulus shows, then the response view waits for the answer.</summary>
	public class SMETTrialSequenceController : GeneralTrialSequenceController {
		private GetResponseStep<int> responseStep;

		protected override List<ITrialSequence> BuildSequences() => SMETSequences.Build(stimulusView, responseView, out responseStep);

		protected override ITrialSequenceOutput ConstructOutput() => new SimpleResponseTrialSequenceOutput<int> { Response = responseStep.GetResult() };
	}

	/// <summary>The same sequences, run as the tutorial coordinator of the stage's context asks.</summary>
	public class SMETTutorialTrialSequenceController : GeneralTutorialSequenceController {
		private GetResponseStep<int> responseStep;

		public SMETTutorialTrialSequenceController(Guid contextId) : base(contextId) {
		}

		protected override List<ITrialSequence> BuildSequences() => SMETSequences.Build(stimulusView, responseView, out responseStep);

		protected override ITrialSequenceOutput ConstructOutput() => new SimpleResponseTrialSequenceOutput<int> { Response = responseStep.GetResult() };
	}

	internal static class SMETSequences {
		public static List<ITrialSequence> Build(ISequenceEventHandler stimulusView, ISequenceEventHandler responseView, out GetResponseStep<int> responseStep) {
			responseStep = new GetResponseStep<int>("Response", -1, false, 0, false);
			return new List<ITrialSequence> {
				new SimpleSequence("stim").AddEventHandler(stimulusView).AddShow("Stim", null).AddWaitFor(responseStep).AddHide("Stim"),
				new SimpleSequence("resp").AddEventHandler(responseView).AddShow("Resp", null).AddStep(responseStep).AddHide("Resp"),
			};
		}
	}

	public class SMETTaskRunner : GeneralTaskRunner {
	}
}
