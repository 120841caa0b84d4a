/*
 * Plain data records that the data source builds from question JSON. A trial holds four labelled
 * choices, a prompt, an info text and the correct choice's index, and the config carries the stage
 * settings and the JSON into KBDataSource.
 */
using System.Collections.Generic;
using UnityEngine;
using LightJson;

using KBGeneralTask.DataSource;
using TaskPattern;


namespace KnowledgeBuilder
{
    public class KBChoiceRecord : ITaskDataSourceRecord
    {
        public string choiceIndexLabel;
        public string choiceText;
    }

    public class KBDataSourceConfig : ITaskDataSourceConfig
    {
        public int trials;
        public int trialSets;
        public double passThreshold;
        public double failThreshold;

        public JsonValue questionsJson;
        public KBDataLoaderViewElements viewElements;

    }

    public class KBPromptRecord : ITaskDataSourceRecord
    {
        public string promptText;
        public string promptTopicText;   
        public string imageName; 
        public int topicID;
    }

    public class KBTrialRecord : ITaskDataSourceRecord
    {
        public List<KBChoiceRecord> choices;
        public KBPromptRecord prompt;
        public KBImageRecord image;
        public string info;
        /// <summary>
        /// Set from StringToInt, so its range is 0–3 in the A–D choice order.
        /// </summary>
        public int correctChoice;        
        public int difficulty;
        public int questionIndex;
    }

}
