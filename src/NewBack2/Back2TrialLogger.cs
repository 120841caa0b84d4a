/*
 * Adds item id, correct response and item set columns to the trial log. Back2Task hands it the
 * item configurator and task config before each AddResults, which reads the current trial's data
 * dictionary for the id and item set; without that call the configurator field is null and the
 * read throws.
 */
using RALNOFEN.Data;
using RALNOFEN.Extensions;
using RALNOFEN.Text;
using EFMat;
using EFMat.Types;
using JALVOTIA.Core;
using UnityEngine;
using UnityEngine.Device;
using TaskPattern;

namespace NewBack2
{
	public class Back2TrialLogger : EFMatTrialLogger
	{
        private Back2ItemConfigurator itemConfigurator;
        private Back2TaskConfig taskConfig;

        public void SetConfigurator(Back2ItemConfigurator itemConfigurator, Back2TaskConfig taskConfig)
        {
            this.itemConfigurator = itemConfigurator;
            this.taskConfig = taskConfig;
        }

        // defines the custom log columns
        protected override void CreateTaskLog()
        {
            // Base columns are created first, and these three are appended after them.
            base.CreateTaskLog();

            // need to initialize what columns we are going to log data into
            columns.Add(Back2ColumnNames.ITEM_ID);
            columns.Add(Back2ColumnNames.CORRECT_RESPONSE);

            columns.Add(Back2ColumnNames.ITEM_SET);
        }

        // adds the custom trial results
        public override void AddResults(ITaskTrialResult trialResult, ITaskTrialOutput trialOutput)
        {
            // Save the base class log results
            base.AddResults(trialResult, trialOutput);

            Back2TaskTrialResult results = trialResult as Back2TaskTrialResult;

            // Item id and item set come from the item's raw data, while the correct response comes
            // from the evaluated result.
            AddToLog(Back2ColumnNames.ITEM_ID, itemConfigurator.TrialConfig.data["id"]);
            AddToLog(Back2ColumnNames.CORRECT_RESPONSE, results.correctResponse);
            AddToLog(Back2ColumnNames.ITEM_SET, itemConfigurator.TrialConfig.data["itemSet"]);
		}
    }
}
