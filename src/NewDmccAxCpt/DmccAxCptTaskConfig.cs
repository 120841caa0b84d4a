/*
 * Settings for one AX-CPT run: where trials come from, which phases are enabled, button labels and
 * opacities, and text styling for the stimulus view.
 */
using TaskPattern;
using TMPro;
using UnityEngine;
using NewMuri;
using JALVOTIA.Core;

namespace NewDmccAxCpt {
  public class DmccAxCptTaskConfig : CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
		public string datasetId;
		public string trialJsonFile;
		public DmccAxCptDataSource dataSource;
		public DmccAxCptDataset dataset;
		public DmccAxCptStimulusSet stimulusSet;
		public bool taskOnly;
		public bool enableAssessment;
		public bool enableTutorial;
		public bool enablePractice;
		public bool enableRemedial;
		public bool enableTutorial2;
		public bool enablePractice2;
		public bool enableRemedial2;
		public bool enableNewTutorial; //flag to determine if to load our old tutorial or new one

		public MuriFeedbackSettings feedbackSettings;
		public string leftButtonText;
		public string rightButtonText;
		/// <summary>
		/// Stored as doubles; DmccAxCptTask converts them to float for the response view.
		/// </summary>
		public double enabledResponseButtonOpacity;
		public double disabledResponseButtonOpacity;
		public int fontSize;
		/// <summary>
		/// HTML color string parsed for both the ITI labels and the delay label; a value that can't
		/// be parsed falls back to black.
		/// </summary>
		public string itiColor;
		public string fixedTrials;
		public string fixedPracticeTrials;
		public string fixedPracticeTrials2;
		/// <summary>
		/// The order of the values matters, because the stimulus view uses each value as an index
		/// into its fontAssets list.
		/// </summary>
		public enum DmccAxCPTFonts {
			OpenSans,
			Verdana
		}
		public DmccAxCPTFonts fontName;
		public FontStyles fontStyle;
		public ICoreTaskLoggingMeta LoggingMeta { get; set; }
		public ITaskTimingConfig TimingConfig { get; set; }
		public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }

  }
}
