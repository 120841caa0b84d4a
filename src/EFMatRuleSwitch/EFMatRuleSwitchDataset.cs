/*
 * Base class for rule-switch datasets. It holds the dataset config, a lazily initialized sequence
 * generator, the generated Trials, and a TrialList of problem-type, shape and color tuples that
 * CreateTrial appends to. GenerateSequence chooses between the letter-number generator in this
 * class and the configured algorithm. Evaluate builds an evaluator from the first recorded trial.
 * A config must be set, through SetDatasetConfig or the seven-argument CreateTrials, before
 * GenerateSequence is called, because it dereferences _config.
 */
using System.Collections.Generic;
using System.Linq;
using EFMatCongruency;
using LightJson;
using SequenceGeneratorAlgorithm;
using UnityEngine;
using UTRandom = UnityEngine.Random;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchDataset : EFMatCongruencyDataset {

        /// <summary>
        /// Set by SetDatasetConfig or by the seven-argument CreateTrials; GenerateSequence
        /// dereferences it, so one of them must run first.
        /// </summary>
        public EFMatRuleSwitchDatasetConfig _config;
        /// <summary>
        /// Filled from _config.SequenceGenerator on the first GenerateSequence call and kept, so
        /// replacing the config afterwards does not change the generator this dataset uses.
        /// </summary>
        protected ISequenceGeneratorAlgorithm _algorithm;

        public string DatasetId { get; protected set; }

        public List<EFMatCongruencyDatasetItem> Trials { get; protected set; }
        /// <summary>
        /// Every CreateTrial call appends here and nothing in this class clears it, so building
        /// trials twice leaves both runs in the list. Evaluate reads only the first entry.
        /// </summary>
        public List<(EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor)> TrialList = new List<(EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor)>();
        public double PreTaskTime { get; protected set; }
        /// <summary>
        /// "Letter" forces problem type index 0 and "Number" forces index 1 in
        /// GenerateLetterNumberSequence, which then skips the trial-type repeat check. Any other
        /// value, including null, picks the type at random.
        /// </summary>
        public string LetterOrNumber { get; protected set; }

        /// <summary>
        /// Zero means a letter-number sequence uses letterNumberAssessmentSets as its length.
        /// </summary>
        public int PracticeSize { get; protected set; } = 0;

        public EFMatRuleSwitchTrialEvaluator Evaluator { get; private set; }
        /// <summary>
        /// The CreateTrials overloads are virtual, and this base version only returns this.
        /// </summary>
        public virtual EFMatRuleSwitchDataset CreateTrials() {
            return this;
        }
        public virtual EFMatRuleSwitchDataset CreateTrials(double preTaskTime) {
            return this;
        }

        public virtual EFMatRuleSwitchDataset CreateTrials(double preTaskTime, bool colorFirstAssessment, int mixedSetCount, int colorProblemCount, int shapeProblemCount, bool isOnlyOne) {
            return this;
        }

        /// <summary>
        /// The only base overload with an effect: it stores the passed config, replacing any set
        /// through SetDatasetConfig.
        /// </summary>
        public virtual EFMatRuleSwitchDataset CreateTrials(double preTaskTime, bool colorFirstAssessment, int mixedSetCount, int colorProblemCount, int shapeProblemCount, bool isOnlyOne, EFMatRuleSwitchDatasetConfig config) {
            _config = config;
            return this;
        }

        public virtual EFMatRuleSwitchDataset CreateTrials(int letternum) {
            return this;
        }
        /// <summary>
        /// Records the tuple in TrialList and returns a new item; the item is not added to Trials
        /// here.
        /// </summary>
        protected EFMatCongruencyDatasetItem CreateTrial(EFMatCongruencyDatasetItem.ProblemType problemType, EFMatCongruencyDatasetItem.StimShape stimShape, EFMatCongruencyDatasetItem.StimColor stimColor) {
            TrialList.Add((problemType, stimShape, stimColor));
            return new EFMatCongruencyDatasetItem {
                problemType = problemType,
                stimShape = stimShape,
                stimColor = stimColor
            };
        }

        private EFMatRuleSwitchTrialEvaluator CreateEvaluator((EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) targetSequence) {
            return new EFMatRuleSwitchTrialEvaluator(targetSequence);
        }

        /// <summary>
        /// With UsingLetterNumber set, the configured generator is never touched or initialized.
        /// Otherwise Initialize runs once per dataset instance, on the first call.
        /// </summary>
        protected List<EFMatCongruencyDatasetItem> GenerateSequence() {
            if (_config.UsingLetterNumber) {
                return GenerateLetterNumberSequence();
            }

            if (_algorithm == null) {
                _algorithm = _config.SequenceGenerator;
                _algorithm.Initialize();
            }
            return _algorithm.GenerateSequence();
        }

        /// <summary>
        /// With no recorded trials, Evaluator keeps its previous value, which is null if it was
        /// never set. Otherwise it is built from the first trial alone, and the evaluator's
        /// constructor throws for a problem type of MAX.
        /// </summary>
        public void Evaluate() {
            if (TrialList.Count == 0) {
                return;
            }
            var trialItem = TrialList.First();
            Evaluator = CreateEvaluator(trialItem);
        }
        public void SetDatasetConfig(EFMatRuleSwitchDatasetConfig config) {
            _config = config;
            Debug.Log(_config.SequenceGenerator);
        }

        /// <summary>
        /// Rejection sampling: it builds a whole sequence, and if any repeat check fails, the
        /// sequence is cleared and rebuilt from scratch; failFlag true means the attempt passed. A
        /// failing check does not stop the current attempt early, so the remaining items are still
        /// generated before the retry.
        /// </summary>
        public List<EFMatCongruencyDatasetItem> GenerateLetterNumberSequence() {
            bool failFlag = false;
            List<EFMatCongruencyDatasetItem> practiceSequence = new List<EFMatCongruencyDatasetItem>();

            // PracticeSize 0, or equal to letterNumberAssessmentSets, gives
            // letterNumberAssessmentSets; any other value is used directly. For example, with 20
            // sets, PracticeSize 6 gives 6 items and PracticeSize 0 gives 20.
            var problemSize = (PracticeSize == 0 || PracticeSize == _config.letterNumberAssessmentSets) ? _config.letterNumberAssessmentSets : PracticeSize;

            while (!failFlag) {
                practiceSequence.Clear();
                failFlag = true;
                for (int i = 0; i < problemSize; i++) {
                    // All lookup tables are rebuilt from the data accessor's JSON for every item.
                    Dictionary<string, JsonObject> problemTypesMap = new Dictionary<string, JsonObject>();
                    Dictionary<int, JsonObject> sourceDataJsonFirst = new Dictionary<int, JsonObject>();
                    Dictionary<int, JsonObject> sourceDataJsonSecond = new Dictionary<int, JsonObject>();
                    Dictionary<int, JsonArray> jsonLabelsListFirst = new Dictionary<int, JsonArray>();
                    Dictionary<int, JsonArray> jsonLabelsListSecond = new Dictionary<int, JsonArray>();
                    Dictionary<int, string> affordanceLabelFirst = new Dictionary<int, string>();
                    Dictionary<int, string> affordanceLabelSecond = new Dictionary<int, string>();

                    // UnityEngine.Random.Range with int bounds excludes the maximum, so the random
                    // index is a valid position in ProblemTypesJson.
                    int problemTypeRandom = LetterOrNumber == "Letter" ? 0 : LetterOrNumber == "Number" ? 1 : UTRandom.Range(0, _config.DataAccessor.ProblemTypesJson.Count);

                    for (int tempI = 0; tempI < _config.DataAccessor.ProblemTypesJson.Count; tempI++) {
                        problemTypesMap.Add($"problemType{tempI.ToString()}", (JsonObject)_config.DataAccessor.ProblemTypesJson[tempI]);
                    }

                    // Keyed by a name built from the index, so this returns the same entry as
                    // ProblemTypesJson[problemTypeRandom].
                    JsonObject problemTypes = problemTypesMap[$"problemType{problemTypeRandom.ToString()}"];

                    // SourceDatasJson needs at least two entries: the first supplies stimulus A
                    // values and the second stimulus B values.
                    JsonObject sourceDataFirst = _config.DataAccessor.SourceDatasJson[0].AsJsonObject;
                    JsonObject sourceDataSecond = _config.DataAccessor.SourceDatasJson[1].AsJsonObject;
                    // If either source lacks "affordances", the tables stay empty and the lookups
                    // below throw KeyNotFoundException.
                    if (sourceDataFirst.ContainsKey("affordances") && sourceDataSecond.ContainsKey("affordances")) {
                        JsonArray jsonAffordanceFirst = (JsonArray)sourceDataFirst["affordances"];
                        for (int tempI = 0; tempI < jsonAffordanceFirst.Count; tempI++) {
                            JsonObject loopJsonObject = jsonAffordanceFirst[tempI].AsJsonObject;
                            sourceDataJsonFirst.Add(tempI, loopJsonObject);
                            affordanceLabelFirst.Add(tempI, (string)loopJsonObject["typeName"]);
                            jsonLabelsListFirst.Add(tempI, (JsonArray)loopJsonObject["items"]);
                        }
                        JsonArray jsonAffordanceSecond = (JsonArray)sourceDataSecond["affordances"];
                        for (int tempI = 0; tempI < jsonAffordanceSecond.Count; tempI++) {
                            JsonObject loopJsonObject = jsonAffordanceSecond[tempI].AsJsonObject;
                            sourceDataJsonSecond.Add(tempI, loopJsonObject);
                            affordanceLabelSecond.Add(tempI, (string)loopJsonObject["typeName"]);
                            jsonLabelsListSecond.Add(tempI, (JsonArray)loopJsonObject["items"]);
                        }
                    }

                    // Range(0, 2) yields 0 or 1, so only the first two affordances of each source
                    // are drawn from, and each source must have at least two.
                    int sourceRandomFirst = UTRandom.Range(0, 2);
                    var labelFirst = jsonLabelsListFirst[sourceRandomFirst];

                    int sourceRandomSecond = UTRandom.Range(0, 2);
                    var labelSecond = jsonLabelsListSecond[sourceRandomSecond];

                    if (problemTypeRandom == 0) {
                        affordanceLabelFirst[0].ToString();
                        affordanceLabelFirst[1].ToString();
                    }
                    else {
                        affordanceLabelSecond[0].ToString();
                        affordanceLabelSecond[1].ToString();
                    }

                    string letterOrNumber = "";
                    string letterOrNumberCategory = "";
                    // Trial type comes from the chosen problem type's id, not its index. The
                    // category comes from the typeName of the affordance drawn for that side: for
                    // letters, "consonant" gives Consonant and any other name gives Vowel; for
                    // numbers, "odd" gives Odd and anything else gives Even. For example, id
                    // "letter" with first-source affordance 1 named "vowel" gives Letter/Vowel.
                    if (_config.DataAccessor.ProblemTypesJson[problemTypeRandom]["id"] == "letter") {
                        letterOrNumber = "Letter";
                        if (affordanceLabelFirst[sourceRandomFirst].ToString() == "consonant") {
                            letterOrNumberCategory = "Consonant";
                        }
                        else {
                            letterOrNumberCategory = "Vowel";
                        }
                    }
                    else {
                        letterOrNumber = "Number";
                        if (affordanceLabelSecond[sourceRandomSecond] == "odd") {
                            letterOrNumberCategory = "Odd";
                        }
                        else {
                            letterOrNumberCategory = "Even";
                        }
                    }

                    // Both stimulus values are drawn every time, from the chosen item list of each
                    // source, whichever type the trial is.
                    practiceSequence.Add(new EFMatCongruencyDatasetItem() {
                        letterNumTrialType = letterOrNumber,
                        letterNumProblemType = letterOrNumberCategory,
                        problemValueStimA = (string)labelFirst[UTRandom.Range(0, labelFirst.Count)],
                        problemValueStimB = (string)labelSecond[UTRandom.Range(0, labelSecond.Count)],
                    });
                    Debug.Log($"TrialType: {practiceSequence[i].trialType}");
                    Debug.Log($"ProblemType: {practiceSequence[i].problemType}");
                    Debug.Log("StimAValue: " + practiceSequence[i].problemValueStimA);
                    Debug.Log("StimBValue: " + practiceSequence[i].problemValueStimB);

                    // Repeat checks start at index 5 and compare item i with the four before it;
                    // all four matching means five in a row, which fails the attempt. For example,
                    // items 1 to 5 all being Letter fails the trial-type check. That check is
                    // skipped when LetterOrNumber is set, since a forced type repeats every time.
                    if (i > 4) {
                        int countRepeatExactType = 0;
                        int countRepeatProblemCategory = 0;
                        int countRepeatValue = 0;
                        for (int j = 1; j <= 4; j++) {
                            if (practiceSequence[i].letterNumTrialType == practiceSequence[i - j].letterNumTrialType && string.IsNullOrEmpty(LetterOrNumber)) {
                                countRepeatExactType++;
                            }
                            if (countRepeatExactType == 4) {
                                failFlag = false;
                                break;
                            }
                        }
                        for (int j = 1; j <= 4; j++) {
                            if (practiceSequence[i].letterNumProblemType == practiceSequence[i - j].letterNumProblemType) {
                                countRepeatProblemCategory++;
                            }
                            if (countRepeatProblemCategory == 4) {
                                failFlag = false;
                                break;
                            }
                        }
                        for (int j = 1; j <= 4; j++) {
                            // A value repeat needs both stimulus A and stimulus B to match.
                            if (practiceSequence[i].problemValueStimA == practiceSequence[i - j].problemValueStimA && practiceSequence[i].problemValueStimB == practiceSequence[i - j].problemValueStimB) {
                                countRepeatValue++;
                            }
                            if (countRepeatValue == 4) {
                                failFlag = false;
                                break;
                            }
                        }
                    }
                }
            }
            return practiceSequence;
        }
    }
}
