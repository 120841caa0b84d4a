/*
 * Serialized settings for the multi-item task: data source, dataset and stimulus set, phase
 * switches, button texts, font and colour keys, fixed trial strings and feedback settings. The
 * dataset's Evaluator scores each trial in MuriMultiTask.
 */
using UnityEngine;
using TaskPattern;
using JALVOTIA.Core;
using NewMuri;
using TMPro;

namespace NewMuriMulti {
  public class MuriMultiTaskConfig: CoreTaskConfig, ITaskConfig, ITaskTimingConfigSource, ICoreTaskLoggingMetaSource {
    public string datasetId;

    public MuriMultiDataSource dataSource;
    public MuriMultiDataset dataset;
    public MuriMultiStimulusSet stimulusSet;

    public bool taskOnly;

    public bool enableAssessment;
    public bool enableTutorial;
    public bool enablePractice;
    public bool enableRemedial;
    public bool enableTutorial2;
    public bool enablePractice2;
    public bool enableRemedial2;
    public bool enableNewTutorial;
    public string leftButtonText;
    public string rightButtonText;

    public int fontSize;
    public string borderColor;
    public string itiColor;

    public string fixedTrials;
    public string fixedPracticeTrials;
    public string fixedPracticeTrials2;
    public string trialJsonFile;
    public int practiceErrorsForRemedial;
    public MuriFeedbackSettings feedbackSettings;

    public enum DmccAxCPTFonts {
      OpenSans,
      Veranda,
    }
    public DmccAxCPTFonts fontName;
    public FontStyles fontStyle;

    /// <summary>
    /// Unity does not serialize properties, so the logging meta, timing config and keyboard config
    /// must be assigned at run time; MuriMultiTask reads all three.
    /// </summary>
    public ICoreTaskLoggingMeta LoggingMeta { get; set; }
    public ITaskTimingConfig TimingConfig { get; set; }
    public GeneralTaskResponseKeyboardInputConfig KeyboardConfig { get; set; }

  }
}
