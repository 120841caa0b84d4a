/*
 * Builds the rule-switch datasets for a session from the data source config and keeps them in a
 * dictionary keyed by each dataset's own DatasetId, which DatasetWithKey reads back.
 * CreateDataSets either builds one preset for a task-only type, or, when that type is None, builds
 * color, shape and mixed datasets by enable flags and always ends with the mixed assessment. Each
 * Add method follows the same order: create the dataset, build a fresh dataset config into the
 * shared _datasetConfig field, hand it to the dataset, call CreateTrials with PreTaskTime, then
 * register it. Because _datasetConfig is overwritten on every call, each dataset must receive it
 * before the next Add runs.
 */
using System.Collections.Generic;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;
using SequenceGeneratorAlgorithm;
using Stimuli;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDataSource : EFMatCongruencyDataSource
    {
        /// <summary>
        /// Dictionary.Add throws if two created datasets report the same DatasetId, and
        /// DatasetWithKey throws for a key that was never added.
        /// </summary>
        Dictionary<string, EFMatCongruencyDataset> _datasets;
        /// <summary>
        /// Scratch slot reused by every Add method: CreateDatasetConfig replaces it, and the
        /// dataset just created must receive it through SetDatasetConfig before the next Add call
        /// replaces it again.
        /// </summary>
        EFMatRuleSwitchDatasetConfig _datasetConfig;

        /// <summary>
        /// Evaluates to null when Config is not an EFMatRuleSwitchDataSourceConfig, and every read
        /// through it in CreateDataSets would then throw.
        /// </summary>
        EFMatRuleSwitchDataSourceConfig _config => Config as EFMatRuleSwitchDataSourceConfig;
        /// <summary>
        /// Copied from the config at the start of CreateDataSets and passed to each dataset's
        /// CreateTrials.
        /// </summary>
        public double PreTaskTime { get; private set; }

        protected override void CreateDataSets()
        {
            // A fresh dictionary on each call, so calling CreateDataSets again discards the
            // earlier datasets rather than colliding with their ids.
            _datasets = new Dictionary<string, EFMatCongruencyDataset>();
            
            // Must be set before any Add method runs, since each of them passes it to
            // CreateTrials.
            PreTaskTime = _config.preTaskTime;

            // Any value other than None selects exactly one preset below and returns, so the
            // enable flags and the default mixed assessment are skipped. A value matching no
            // branch leaves the dictionary empty. The PracticeAndRemedial presets add the practice
            // dataset first and the remedial one second.
            if (_config.taskOnlyType != EFMatRuleSwitchTaskConfig.TaskOnlyType.None) {
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.MixedAssessment) {
                    AddTaskOnlyTask();
                    return;
                }

                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ColorPractice) {
                    AddColorPracticeDataset();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ColorPracticeAndRemedial) {
                    AddColorPracticeDataset();
                    AddColorRemedialDataset();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ColorAssessment) {
                    AddColorAssessmentDataset();
                    return;
                }

                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ShapePractice) {
                    AddShapePracticeDataset();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ShapePracticeAndRemedial) {
                    AddShapePracticeDataset();
                    AddShapeRemedialDataset();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.ShapeAssessment) {
                    AddShapeAssessmentDataset();
                    return;
                }

                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.MixedPractice) {
                    AddMixedPracticeDataset();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.MixedPracticeAndRemedial) {
                    AddMixedPracticeDataset();
                    AddMixedRemedialDataset();
                    return;
                }

                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterPractice) {
                    AddLetterPractice();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterPracticeAndRemedial) {
                    AddLetterPractice();
                    AddLetterRemedial();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterAssessment) {
                    AddLetterAssessment();
                    return;
                }

                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.NumberPractice) {
                    AddNumberPractice();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.NumberPracticeAndRemedial) {
                    AddNumberPractice();
                    AddNumberRemedial();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.NumberAssessment) {
                    AddNumberAssessment();
                    return;
                }

                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterNumberPractice) {
                    AddLetterNumberPractice();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterNumberPracticeAndRemedial) {
                    AddLetterNumberPractice();
                    AddLetterNumberRemedial();
                    return;
                }
                if (_config.taskOnlyType == EFMatRuleSwitchTaskConfig.TaskOnlyType.LetterNumberAssessment) {
                    AddLetterNumberAssessment();
                    return;
                }
            }
            else {
                // Flag-driven path: each remedial dataset is nested under its practice flag, so
                // enableColorRemedial has no effect when enableColorPractice is false. Datasets
                // are added in color, shape, mixed order.
                if (_config.enableColorPractice) {
                    AddColorPracticeDataset();
                    if (_config.enableColorRemedial) {
                        AddColorRemedialDataset();
                    }
                }

                if (_config.enableColorAssessment) {
                    AddColorAssessmentDataset();
                }

                if (_config.enableShapePractice) {
                    AddShapePracticeDataset();
                    if (_config.enableShapeRemedial) {
                        AddShapeRemedialDataset();
                    }
                }

                if (_config.enableShapeAssessment) {
                    AddShapeAssessmentDataset();
                }

                if (_config.enableMixedPractice) {
                    AddMixedPracticeDataset();
                    if (_config.enableMixedRemedial) {
                        AddMixedRemedialDataset();
                    }
                }
                // Added unconditionally on this path, so it is present even when every enable flag
                // is false.
                AddAssessmentDataset();
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException when no created dataset has this id, for example when the
        /// key belongs to a dataset turned off by a flag or not part of the chosen preset.
        /// </summary>
        public override EFMatCongruencyDataset DatasetWithKey(string key)
        {
            return _datasets[key];
        }

        /// <summary>
        /// The letter, number and letter-number datasets below differ only in the class created.
        /// Each takes the generator from ruleSwitchDatasetConfig, and whether that generator is
        /// used at all is decided in the dataset's GenerateSequence by UsingLetterNumber.
        /// </summary>
        void AddLetterPractice() {
            var dataset = new EFMatRuleSwitchDatasetLetterPractice();
            // CreateDatasetConfig must run before SetDatasetConfig, because it is what replaces
            // the shared _datasetConfig with one holding this generator.
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }
        void AddLetterRemedial() {
            var dataset = new EFMatRuleSwitchDatasetLetterRemedial();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }
        void AddLetterAssessment() {
            var dataset = new EFMatRuleSwitchDatasetLetterAssessment();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddNumberPractice() {
            var dataset = new EFMatRuleSwitchDatasetNumberPractice();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }
        void AddNumberRemedial() {
            var dataset = new EFMatRuleSwitchDatasetNumberRemedial();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }
        void AddNumberAssessment() {
            var dataset = new EFMatRuleSwitchDatasetNumberAssessment();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddLetterNumberPractice() {
            var dataset = new EFMatRuleSwitchDatasetLetterNumberPractice();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }
        void AddLetterNumberRemedial() {
            var dataset = new EFMatRuleSwitchDatasetLetterNumberRemedial();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }
        void AddLetterNumberAssessment() {
            var dataset = new EFMatRuleSwitchDatasetLetterNumberAssessment();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        /// <summary>
        /// Mixed assessment used when a task-only preset is chosen. It takes the same configured
        /// generator as AddAssessmentDataset but builds a different dataset class.
        /// </summary>
        void AddTaskOnlyTask() {
            var dataset = new EFMatRuleSwitchDatasetTaskOnly();
            CreateDatasetConfig(_config.ruleSwitchDatasetConfig.SequenceGenerator);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        /// <summary>
        /// Practice and remedial datasets use a fixed trial list instead of the configured
        /// generator. The comma-separated string is handed as-is to a new
        /// EFMatRuleSwitchFixedTrialsGenerator built for this block alone.
        /// </summary>
        void AddColorPracticeDataset() {
            var dataset = new EFMatRuleSwitchDatasetColorPractice();

            var fixedTrialBlock = new EFMatRuleSwitchFixedTrialsGenerator {
                Trials = "1,4",
            };
            CreateDatasetConfig(fixedTrialBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        /// <summary>
        /// Same pattern as color practice, with its own two-entry list.
        /// </summary>
        void AddColorRemedialDataset() {
            var dataset = new EFMatRuleSwitchDatasetColorRemedial();
            var fixedTrialBlock = new EFMatRuleSwitchFixedTrialsGenerator {
                Trials = "3,2",
            };
            CreateDatasetConfig(fixedTrialBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        /// <summary>
        /// Single-rule assessment blocks build their own generator. This one sets only
        /// ColorAssessmentSets with IsShape false, leaving ShapeAssessmentSets at its default.
        /// </summary>
        void AddColorAssessmentDataset() {
            var dataset = new EFMatRuleSwitchDatasetColorAssessment();
            var assessmentBlock = new EFMatRuleSwitchOnlyShapeOrColorGenerator {
                ColorAssessmentSets = _config.colorAssessmentSets,
                IsShape = false
            };
            CreateDatasetConfig(assessmentBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddShapePracticeDataset() {
            var dataset = new EFMatRuleSwitchDatasetShapePractice();
            var fixedTrialBlock = new EFMatRuleSwitchFixedTrialsGenerator {
                Trials = "8,5",
            };
            CreateDatasetConfig(fixedTrialBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddShapeRemedialDataset() {
            var dataset = new EFMatRuleSwitchDatasetShapeRemedial();
            var fixedTrialBlock = new EFMatRuleSwitchFixedTrialsGenerator {
                Trials = "5,8",
            };
            CreateDatasetConfig(fixedTrialBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        /// <summary>
        /// Mirror of the color assessment: ShapeAssessmentSets is set and IsShape is true.
        /// </summary>
        void AddShapeAssessmentDataset() {
            var dataset = new EFMatRuleSwitchDatasetShapeAssessment();
            var assessmentBlock = new EFMatRuleSwitchOnlyShapeOrColorGenerator {
                ShapeAssessmentSets = _config.shapeAssessmentSets,
                IsShape = true
            };
            CreateDatasetConfig(assessmentBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        /// <summary>
        /// Mixed blocks carry four fixed entries where the color and shape blocks carry two.
        /// </summary>
        void AddMixedPracticeDataset() {
            var dataset = new EFMatRuleSwitchDatasetMixedPractice();
            var fixedTrialBlock = new EFMatRuleSwitchFixedTrialsGenerator {
                Trials = "6,7,4,1",
            };
            CreateDatasetConfig(fixedTrialBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        void AddMixedRemedialDataset() {
            var dataset = new EFMatRuleSwitchDatasetMixedRemedial();
            var fixedTrialBlock = new EFMatRuleSwitchFixedTrialsGenerator {
                Trials = "3,7,2,6",
            };
            CreateDatasetConfig(fixedTrialBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }
        void AddAssessmentDataset() {
            var dataset = new EFMatRuleSwitchDatasetMixedAssessment();
            // The configured generator instance is passed as-is, the same object the letter,
            // number and task-only datasets receive; nothing here copies it.
            var assessmentBlock = _config.ruleSwitchDatasetConfig.SequenceGenerator;
            CreateDatasetConfig(assessmentBlock);
            dataset.SetDatasetConfig(_datasetConfig);
            dataset.CreateTrials(PreTaskTime);
            _datasets.Add(dataset.DatasetId, dataset);
        }

        /// <summary>
        /// Builds a new config for each dataset. Only the generator varies per call; DataAccessor
        /// and the letter-number settings are copied from the data source config, so
        /// ruleSwitchDatasetConfig must be non-null for every Add method. UsingLetterNumber is read
        /// from ruleSwitchDatasetConfig, not from the top-level usingLetterNumber field.
        /// </summary>
        void CreateDatasetConfig(ISequenceGeneratorAlgorithm sequenceGenerator) {
            _datasetConfig = new EFMatRuleSwitchDatasetConfig {
                SequenceGenerator = sequenceGenerator,
                DataAccessor = _config.dataAccessor,
                UsingLetterNumber = _config.ruleSwitchDatasetConfig.UsingLetterNumber,
                letterNumberAssessmentSets = _config.ruleSwitchDatasetConfig.letterNumberAssessmentSets
            };
        }

        void AddDataset(string key, ISequenceGeneratorAlgorithm algorithm)
        {
            var config = new EFMatRuleSwitchDatasetConfig();
            config.SequenceGenerator= algorithm;
            var dataset = new EFMatRuleSwitchDataset();
            _datasets.Add(key, dataset);
        }
    }
}
