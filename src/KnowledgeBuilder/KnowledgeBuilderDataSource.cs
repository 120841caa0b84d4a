/*
 * Loads Knowledge Builder questions from a JSON array and hands them out by difficulty. LoadData
 * runs synchronously: it shows the loader view if one is configured, copies the stage settings,
 * and groups each entry whose level parses as an integer into the questions dictionary under that
 * level. It then hides the loader and calls the callback. Question draws a random entry from a
 * level's pool and removes it, so each stored question is served at most once. Configure must
 * precede LoadData, and LoadData must precede Question.
 */
using UnityEngine;
using LightJson;

using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using KBGeneralTask.DataSource;
using TaskPattern;
using static UnityEngine.Random;
namespace KnowledgeBuilder
{
    public class KBDataSource : ITaskDataSource
    {
        private KBDataSourceConfig _config;
        private KBDataLoaderView _view;
        private JsonArray _dataset;
        private Action<KBDataSource> _done;
        /// <summary>
        /// Question pools keyed by the integer read from each entry's "level"; the lists shrink as
        /// questions are served.
        /// </summary>
        IDictionary<int, List<KBTrialRecord>> questions = new Dictionary<int, List<KBTrialRecord>>();
        int totalQuestionPerDifficultyIndex;
        

        #region KBDataSource
        /// <summary>
        /// Copies of the stage settings, filled by SetStageInfoValues during LoadData and read
        /// through the getters below.
        /// </summary>
        private int stageInfoTrials;
        private int stageInfoSets;
        private double stageInfoPassThreshold;
        private double stageInfoFailThreshold;
        #endregion




        public KBDataSource Configure(ITaskDataSourceConfig config)
        {
            // Any config type other than KBDataSourceConfig leaves _config null.
            _config = config as KBDataSourceConfig;
            return this;
        }
        
        
        /// <summary>
        /// The index argument is not used; the record is drawn at random from the difficulty's
        /// pool.
        /// </summary>
        public KBTrialRecord Question(int difficulty, int index)
        {
            return MockQuestion(difficulty, index);
        }
        
        KBTrialRecord MockQuestion(int difficulty, int index)
        {
            return RandomQuestionFromDifficulty(difficulty);
        }
        // Choose a random question from the current one difficulty
        KBTrialRecord RandomQuestionFromDifficulty(int difficulty)
        { 
            // Preconditions: difficulty must be a key of questions, otherwise the dictionary
            // throws, and its pool must be non-empty.
            totalQuestionPerDifficultyIndex = questions[difficulty].Count; //Get how many questions on one difficulty
            // Range with int arguments excludes the upper bound, so a pool of 5 gives an index
            // from 0 to 4.
            int random = UnityEngine.Random.Range(0, totalQuestionPerDifficultyIndex); //Select 1 random based on above
            var thisTrialRecord = questions[difficulty][random]; //Get the question in the generated integer
            // The record is read before removal, so it stays valid for the caller while later
            // draws can no longer pick it.
            RemoveUsedQuestion(difficulty, random);
            return thisTrialRecord;
        }

        void RemoveUsedQuestion(int difficulty, int index)
        {
            // On an empty pool this only logs and leaves the list unchanged.
            if(questions[difficulty].Count == 0){
                Debug.Log("All questions from current difficulty were used!");
                return;
            }
            questions[difficulty].RemoveAt(index);
        }     
        
        public void LoadData(Action<KBDataSource> done)
        {
            Debug.Log("load data\n");
            _done = done;
            PresentLoaderUI();
            // The configured JSON is treated as an array of question objects.
            _dataset = (JsonArray) _config.questionsJson;
            SetStageInfoValues();
            ParseQuestionJson();
            CleanupAfterLoad();
            // Every step above is synchronous, so the callback runs before LoadData returns.
            _done?.Invoke(this);
        }
        
        private void CleanupAfterLoad()
        {
            DismissLoaderUI();
            _view = null;
        }
        
        void PresentLoaderUI()
        {
            // Without view elements no loader view is created; _view stays null and
            // DismissLoaderUI skips it through its null check.
            if (_config.viewElements == null)
            {
                return;
            }
            _view = new KBDataLoaderView();

            _view.Present(_config.viewElements);
        }

        private void DismissLoaderUI()
        {
            _view?.Dismiss();
        }

        private void ShowError(string errorMessage)
        {
            _view.ShowError(errorMessage);
        }

        void SetStageInfoValues()
        {
            stageInfoTrials = _config.trials;
            stageInfoSets = _config.trialSets;
            stageInfoPassThreshold = _config.passThreshold;
            stageInfoFailThreshold = _config.failThreshold;
        }

        public int GetStageInfoTrial()
        {
            return stageInfoTrials;
        }

        public int GetStageInfoSets()
        {
            return stageInfoSets;
        }

        public double GetStageInfoPassThreshold()
        {
            return stageInfoPassThreshold;
        }

        public double GetStageInfoFailThreshold()
        {
            return stageInfoFailThreshold;
        }



        // CONVERT STRING FROM JSON to INTEGER
        int StringToInt(string correctAnswer)
        {
            // Maps the correct-answer letter to a choice index that matches the A–D order
            // ParseQuestionJson uses: "a"→0, "b"→1, "c"→2, and any other value, including "d", →3.
            if (correctAnswer == "a")
            {
                return 0;
            }
            else if (correctAnswer == "b")
            {
                return 1;
            }
            else if (correctAnswer == "c")
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }

        /// <summary>
        /// Gets the value's ToString text; text made of just two double-quote characters becomes
        /// null, and any other text is returned unchanged.
        /// </summary>
        string CheckForJsonPicNum(string picNum)
        {
            if (picNum == "\"\"")
            {
                return null;
            }
            else
            {
                return picNum;
            }
        }


        // IMPORT DATA FROM CMS
        void ParseQuestionJson()
        {
            foreach (var data in _dataset)
            {
                // Choices are added in the fixed order A, B, C, D, so list positions line up with
                // StringToInt's indices.
                List<KBChoiceRecord> answerChoices = new List<KBChoiceRecord>();

                answerChoices.Add(new KBChoiceRecord()
                    {
                        choiceIndexLabel = "A",
                        choiceText = data["a"].AsString
                    });

                answerChoices.Add(new KBChoiceRecord()
                {
                    choiceIndexLabel = "B",
                    choiceText = data["b"].AsString
                });

                answerChoices.Add(new KBChoiceRecord()
                {
                    choiceIndexLabel = "C",
                    choiceText = data["c"].AsString
                });

                answerChoices.Add(new KBChoiceRecord()
                {
                    choiceIndexLabel = "D",
                    choiceText = data["d"].AsString
                });


                // PARSE EASY, MED, HARD JSON OBJECTS

                if (int.TryParse(data["level"].AsString, out int parseInteger))
                {
                    // Entries whose level text does not parse as an integer are skipped. The first
                    // entry of a level creates its list, and later entries are appended to it.
                    if (questions.ContainsKey(parseInteger))
                    {
                        // The question, topic, picture and TopicID form the prompt, facts become
                        // info, and "per level" becomes questionIndex.
                        questions[parseInteger].Add(new KBTrialRecord()
                        {
                            choices = answerChoices,

                            prompt = new KBPromptRecord()
                            {
                                promptText = data["question"].AsString,
                                promptTopicText = data["topic"].AsString,
                                imageName = CheckForJsonPicNum(data["picture number"].ToString()),
                                topicID = data["TopicID"].AsInteger
                            },

                            info = data["facts"].AsString,
                            correctChoice = StringToInt((string)data["correct"]),
                            questionIndex = data["per level"].AsInteger
                        });
                    }
                    else
                    {
                        // Builds the same record as the append branch, wrapped in a new list for a
                        // level not seen before.
                        var question = new List<KBTrialRecord>() {
                            new KBTrialRecord() {
                                choices = answerChoices,

                                prompt = new KBPromptRecord() {
                                    promptText = data["question"].AsString,
                                    promptTopicText = data["topic"].AsString,
                                    imageName = CheckForJsonPicNum(data["picture number"].ToString()),                                
                                    topicID = data["TopicID"].AsInteger                                    
                                },

                                info = data["facts"].AsString,
                                correctChoice = StringToInt((string)data["correct"]),
                                questionIndex = data["per level"].AsInteger
                            }
                        };
                        questions.Add(parseInteger, question);
                    }
                }




            }
        }
    }
    /// <summary>
    /// Present must be called first, because ShowError and Dismiss use the elements it stores.
    /// </summary>
    public class KBDataLoaderView
    {
        private KBDataLoaderViewElements _elements;

        public void Present(KBDataLoaderViewElements elements)
        {
            _elements = elements;
            _elements.gameObject.SetActive(true);
        }

        public void ShowError(string errorMessage)
        {
            _elements.lblStatus.text = errorMessage;
        }
        public void Dismiss()
        {
            _elements.gameObject.SetActive(false);
        }
    }
}
