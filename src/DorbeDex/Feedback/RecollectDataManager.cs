using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.MonoBehaviours.Controllers;
using RALNOFEN.Users;
using TMPro;
using UnityEngine;

namespace DorbeDex.Feedback {
  /// <summary>
  /// This is a static class that provides interfaces to record and fetch
  /// assessment data. All data is stored in the PlayerData and
  /// are accessed once-per-assessment run. No new data is created after the run.
  /// </summary>
  public static class RecollectDataManager {
    /// <summary>
    /// Member names are part of the PlayerData keys, so renaming one orphans stored data. MAX has
    /// no entries in NecessaryEntries.
    /// </summary>
    public enum Assessment {
      NBACK,
      SPAN,
      UCMRT,
      NEAR_TRANSFER,
      RUNNING_SPAN,
      LETTERNUM_SPAN,
      SYMMETRY_SPAN,
      ORIGINAL_CORSI,
      SIMPLE_CORSI,
      COMPLEX_CORSI,
      SEQUENCE_CORSI,  // Use this if we eventually have a different corsi assessment type than
                       // orignal, simple, complex
      DOGS_AND_MONKEYS_DOGS,
      DOGS_AND_MONKEYS_MONKEYS,
      DOGS_AND_MONKEYS_MIXED,
      CANCELLATION_LETTERS,
      CANCELLATION_DOGS,
      CANCELLATION_MONKEYS,
      CANCELLATION_MIXED,
      LAMEBACK,
      LAMESPAN,
      NBACK_SKINNED,
      MAX
    }

    //NOTE: Querying a DataResultEntry that a game does not record
    // returns an "empty" dataset on overall data.

    //IMPORTANT: If you change any part of the enum class, remember to
    // update "NecessaryEntries()" function as well.
    public enum DataResultEntry {
      MONTH,
      DATE,
      HOUR,
      MINUTE,
      SCORE,
      START_LEVEL,
      END_LEVEL,
      HIGHEST_LEVEL,
      HITS,
      MISSES,
      NO_RESPONSE,
      TIME_SEC,
      ACCURACY,
      PARTIAL_SCORE,
      SPAN,
      FALSE_ALARM,
      CORRECT_REJECT,
      NUM_ROWS,
      TOTAL_NUM_MINUS_ERRORS,
      RESPONSE_TIME_DOGS,
      RESPONSE_TIME_MONKEYS,
      ACCURACY_FOR_EACH_LEVEL,
      MAX,
    }


    public static Dictionary<DataResultEntry, float> currentAssessmentData;
    /// <summary>
    /// Keyed by level, which starts at 1. Level 0 is rejected by RecordValue.
    /// </summary>
    public static Dictionary<int, float> currentAccuracyForEachNLevel;

    public static Assessment currentAssessmentType;

    private static GraphManager graphDisplay;

    public static void SetGraphDisplay(GraphManager graphManager) {
      graphDisplay = graphManager;
    }

    /// <summary>
    /// Must run before any RecordValue call. It discards the previous run's values and stamps the
    /// date and time of the start of this run.
    /// </summary>
    public static void InitializeCurrentTraining(Assessment assessment) {
      currentAssessmentType = assessment;
      currentAssessmentData = new Dictionary<DataResultEntry, float>();
      currentAccuracyForEachNLevel = new Dictionary<int, float>();
      RecordValue(DataResultEntry.MONTH, System.DateTime.Now.Month);
      RecordValue(DataResultEntry.DATE, System.DateTime.Now.Day);
      RecordValue(DataResultEntry.HOUR, System.DateTime.Now.Hour);
      RecordValue(DataResultEntry.MINUTE, System.DateTime.Now.Minute);
    }

    /// <summary>
    /// Recording the same entry twice keeps the last value.
    /// </summary>
    public static void RecordValue(DataResultEntry entry, float value, int level = 0) {
      if (currentAssessmentData == null) {
        Debug.LogError("ERROR: currentGameData dictionary is not initialized.");
        return;
      }
      if (entry == DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
        if (level == 0) {
          Debug.LogError("ERROR: Accuracy Per Level should be recorded with level value.");
        } else {
          currentAccuracyForEachNLevel[level] = value;
        }
      } else {
        currentAssessmentData[entry] = value;
      }
    }

    /// <summary>
    /// Appends this run as one game in the session arrays and persists them. If a required entry
    /// was not recorded, nothing is appended but the arrays are still saved.
    /// </summary>
    public static void EndTraining() {
      var sessionData = new RecollectSessionData(currentAssessmentType);
      sessionData.AppendData(currentAssessmentData, currentAccuracyForEachNLevel);
      sessionData.Save();
    }

    /// <summary>
    /// This sets all record session data to overall. Call the function at the appropriate
    /// point if you want a certain portion of the whole collection of data marked as an element.
    /// </summary>
    public static void EndOfSessionElement() {
      // NBACK and SPAN each move both assessments' pending sessions to overall data. Overall data
      // is saved before the session data is cleared.
      switch (currentAssessmentType) {
        case Assessment.NBACK: {
            var sessionDataNback = new RecollectSessionData(Assessment.NBACK);
            if (sessionDataNback.DataExists()) {
              var overallData = new RecollectOverallData(Assessment.NBACK);
              overallData.AppendData(sessionDataNback);
              overallData.Save();
              sessionDataNback.Reset();
            }

            var sessionDataSpan = new RecollectSessionData(Assessment.SPAN);
            if (sessionDataSpan.DataExists()) {
              var overallData = new RecollectOverallData(Assessment.SPAN);
              overallData.AppendData(sessionDataSpan);
              overallData.Save();
              sessionDataSpan.Reset();
            }
            break;
          }
        case Assessment.SPAN: {
            var sessionDataSpan = new RecollectSessionData(Assessment.SPAN);
            if (sessionDataSpan.DataExists()) {
              var overallData = new RecollectOverallData(Assessment.SPAN);
              overallData.AppendData(sessionDataSpan);
              overallData.Save();
              sessionDataSpan.Reset();
            }

            var sessionDataNback = new RecollectSessionData(Assessment.NBACK);
            if (sessionDataNback.DataExists()) {
              var overallData = new RecollectOverallData(Assessment.NBACK);
              overallData.AppendData(sessionDataNback);
              overallData.Save();
              sessionDataNback.Reset();
            }
            break;
          }
        default: {
            var sessionData = new RecollectSessionData(currentAssessmentType);
            if (sessionData.DataExists()) {
              var overallData = new RecollectOverallData(currentAssessmentType);
              overallData.AppendData(sessionData);
              overallData.Save();
              sessionData.Reset();
            }
            break;
          }
      }
    }

    /// <summary>
    /// Returns the values required to display the training game results in graphical form.
    /// </summary>
    /// <param name="displayCumulativeHighestValue">
    /// If true, returns values (in <c>floats</c>) that represent the cumulative highest value
    /// of previously played games.
    /// </param>
    /// <returns>
    /// An array of float values that holds values corresponding to
    /// the training results of previously played games for a specific type of game (<c>assessment</c>).
    /// </returns>
    public static float[] GetLevelValues(Assessment assessment,
                                         DataResultEntry entry,
                                         bool displayCumulativeHighestValue) {
      // With the default level of 0, ACCURACY_FOR_EACH_LEVEL logs an error and yields an empty
      // array.
      var data = new RecollectOverallData(assessment);

      var values = data.GetDataAsArray(entry);
      if (displayCumulativeHighestValue) {
        values = ConvertToCumulativeHighestValues(values);
      }
      return values;
    }

    /// <summary>
    /// Displays a graph based on past assessment type.
    /// </summary>
    /// <param name="displayCumulativeHighestValue">
    /// If true, displays a graph of cumulative highest value from previously played games.
    /// </param>
    public static void DisplayGraph(Assessment assessment, DataResultEntry entry, bool displayCumulativeHighestValue) {
      // Produces "month/day" labels, for example 3/14. The month and date arrays have equal length
      // because of AdjustSize.
      string[] ProduceDateLabels(float[] months, float[] dates) {
        var newLabels = new string[months.Length];
        for (var i = 0; i < months.Length; i++) {
          newLabels[i] = months[i].ToString() + "/" + dates[i].ToString();
        }
        return newLabels;
      }

      // Collected Data
      var overallData = new RecollectOverallData(assessment);
      var yValues = overallData.GetDataAsArray(entry);
      if (displayCumulativeHighestValue) {
        yValues = ConvertToCumulativeHighestValues(yValues);
      }

      // String labels
      var months = overallData.GetDataAsArray(DataResultEntry.MONTH);
      var dates = overallData.GetDataAsArray(DataResultEntry.DATE);
      var dateLabels = ProduceDateLabels(months, dates);

      // Graph stuff
      graphDisplay.DisplayGraph(yValues, "Sessions", entry.ToString(), dateLabels);
    }

    /// <summary>
    /// Running maximum, computed in place on the given array. Example: [2, 1, 3, 2] becomes [2, 2,
    /// 3, 3].
    /// </summary>
    private static float[] ConvertToCumulativeHighestValues(float[] values) {
      var cumulativeHighestValues = values;
      for (var i = 0; i < cumulativeHighestValues.Length; i++) {
        if (i != 0 &&
            cumulativeHighestValues[i - 1] > cumulativeHighestValues[i]) {
          cumulativeHighestValues[i] = cumulativeHighestValues[i - 1];
        }
      }
      return cumulativeHighestValues;
    }

    public static void DestroyGraph() {
      graphDisplay.DestroyCurrentGraph();
    }

    // ==== Stats ====
    public static Dictionary<string, float[]> GetStats(Assessment assessment) {
      Dictionary<string, float[]> dict = new Dictionary<string, float[]>();
      var data = new RecollectOverallData(assessment);
      var neccessaryEntries = data.NecessaryEntries();
      foreach (var entry in neccessaryEntries) {
        // NOTE!!: Stats display will not work for
        // Data entries not registered on the enum DataResultEntry.
        if (entry == DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
          Dictionary<int, float[]> accuracies = new Dictionary<int, float[]>();
          var level = 1;
          // Stops at the first level with no data.
          while (true) {
            var dataLevel = data.GetDataAsArray(DataResultEntry.ACCURACY_FOR_EACH_LEVEL,
                                                      level);
            if (dataLevel.Length == 0) {
              break;
            }
            accuracies[level] = dataLevel;
            level++;
          }
          foreach (KeyValuePair<int, float[]> pair in accuracies) {
            // Example key: "ACCURACY_FOR_EACH_LEVEL_LEVEL2". There is no underscore before the
            // number.
            var key = entry.ToString() + "_LEVEL" + pair.Key.ToString();
            dict[key] = pair.Value;
          }
        } else {
          dict[entry.ToString()] = data.GetDataAsArray(entry);
        }
      }

      return dict;
    }

    //NOTE: We just use the number of months as the metric.
    // Assuming any of the categories will be just fine.
    public static int NumPlayData(Assessment assessment) {
      // Counts sessions moved to overall data. MONTH is recorded for every assessment.
      var data = new RecollectOverallData(assessment);
      return data.GetDataAsArray(DataResultEntry.MONTH).Length;
    }
  }
}
