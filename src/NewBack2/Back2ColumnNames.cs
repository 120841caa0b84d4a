/*
 * Holds the string keys that Back2TrialLogger uses for its extra log columns and Back2Accumulator
 * uses for its summary statistics.
 */
using EFMat;
using UnityEngine.UIElements;

namespace NewBack2
{
    public static class Back2ColumnNames
    {
        // -"BACK2 Logging and Accumulator Columns"-------------------

        // -Logging Columns-
        public static string ITEM_ID = "item_id";
        public static string CORRECT_RESPONSE = "correct_response";

        /// <summary>
        /// The column written is named "item_type", whatever the field is called, so readers of the
        /// log look for that key.
        /// </summary>
        public static string ITEM_SET = "item_type";

        // ------------------


        // -Accumulator Columns-
        public static string NUM_TRIALS = "num_trials";
        public static string NUM_UNIQUE_TRIALS = "unique_trials";
        public static string AVERAGE_RT_CORRECT = "average_reaction_time_correct";

        // ------------------
    }
}
