/*
 * Stores assessment results in PlayerData as float arrays, one array per result entry, under
 * separate SESSION and OVERALL keys. RecollectData builds the entry list for an assessment with
 * NecessaryEntries. It loads a DataArray for each entry, or a DataArrayForEachLevel for
 * ACCURACY_FOR_EACH_LEVEL, and left-pads every array with zeros to the longest length so index i
 * lines up across entries. RecollectSessionData appends one row of values per finished game.
 * RecollectOverallData condenses a whole session into one row through GetOverallValue and hands
 * the arrays to graphs and stats. Append changes arrays only in memory; Save, Reset and AdjustSize
 * write them back to their keys.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Extensions;
using RALNOFEN.Users;
using LightJson;
using UnityEngine;

namespace DorbeDex.Feedback {
  /// <summary>
  /// Base for the session and overall result sets. Subclasses must call InitializeRecollectData in
  /// their constructors before any other member, since every method reads the dictionaries and the
  /// assessment it sets.
  /// </summary>
  public class RecollectData {
    /// <summary>
    /// Holds one DataArray for each necessary entry except ACCURACY_FOR_EACH_LEVEL, which is kept
    /// only in dataForEachLevelDictionary, so an entry is never in both.
    /// </summary>
    protected Dictionary<RecollectDataManager.DataResultEntry, DataArray> dataDictionary;
    protected Dictionary<RecollectDataManager.DataResultEntry, DataArrayForEachLevel>
        dataForEachLevelDictionary;

    protected RecollectDataManager.Assessment assessment;

    protected void InitializeRecollectData(RecollectDataManager.Assessment assessment,
                                           bool isSessionData) {
      // This must be set before NecessaryEntries runs below, because the entry list depends on it.
      this.assessment = assessment;

      dataDictionary =
          new Dictionary<RecollectDataManager.DataResultEntry, DataArray>();
      dataForEachLevelDictionary =
          new Dictionary<RecollectDataManager.DataResultEntry, DataArrayForEachLevel>();

      // Each constructor call below loads that entry's stored values from PlayerData.
      var necessaryEntries = NecessaryEntries();
      foreach (var entry in necessaryEntries) {
        if (entry == RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
          dataForEachLevelDictionary[entry] = new DataArrayForEachLevel(entry, assessment,
                                                                        isSessionData);
        } else {
          dataDictionary[entry] = new DataArray(entry, assessment, isSessionData);
        }
      }

      // Pads all loaded arrays to one length so a game's values share an index. For example, MONTH
      // with 3 stored values and SCORE with [s1, s2] leaves MONTH unchanged and turns SCORE into
      // [0, s1, s2].
      AdjustSize();
    }

    /// <summary>
    /// MONTH is in every list NecessaryEntries returns, so this lookup always finds its key.
    /// </summary>
    public bool DataExists() {
      return dataDictionary[RecollectDataManager.DataResultEntry.MONTH].dataExists;
    }

    /// <summary>
    /// Writes every array with SetJsonArray and then calls PlayerData.Save once, so all entries are
    /// persisted together.
    /// </summary>
    public void Save() {
      foreach (var entry in dataDictionary.Keys) {
        dataDictionary[entry].Save();
      }

      foreach (var entry in dataForEachLevelDictionary.Keys) {
        dataForEachLevelDictionary[entry].Save();
      }

      PlayerData.Save();
    }

    /// <summary>
    /// Empties every array and writes the empty arrays back. Per-level keys stay stored, holding
    /// empty arrays.
    /// </summary>
    public void Reset() {
      foreach (var entry in dataDictionary.Keys) {
        dataDictionary[entry].Reset();
      }

      foreach (var entry in dataForEachLevelDictionary.Keys) {
        dataForEachLevelDictionary[entry].Reset();
      }

      PlayerData.Save();
    }

    /// <summary>
    /// DATE, MONTH, HOUR and MINUTE are always included, and the switch adds the result entries
    /// each assessment records. An assessment with no case, such as SEQUENCE_CORSI, gets only the
    /// four time entries.
    /// </summary>
    public RecollectDataManager.DataResultEntry[] NecessaryEntries() {
      var standardEntries = new List<RecollectDataManager.DataResultEntry>() {
        RecollectDataManager.DataResultEntry.DATE,
        RecollectDataManager.DataResultEntry.MONTH,
        RecollectDataManager.DataResultEntry.HOUR,
        RecollectDataManager.DataResultEntry.MINUTE
      };
      switch (assessment) {
        case RecollectDataManager.Assessment.NBACK:
        case RecollectDataManager.Assessment.SPAN:
        case RecollectDataManager.Assessment.LAMEBACK:
        case RecollectDataManager.Assessment.LAMESPAN:
        case RecollectDataManager.Assessment.NBACK_SKINNED:
          standardEntries.Add(RecollectDataManager.DataResultEntry.HIGHEST_LEVEL);
          standardEntries.Add(RecollectDataManager.DataResultEntry.END_LEVEL);
          standardEntries.Add(RecollectDataManager.DataResultEntry.START_LEVEL);
          standardEntries.Add(RecollectDataManager.DataResultEntry.SCORE);
          break;
        case RecollectDataManager.Assessment.UCMRT:
          standardEntries.Add(RecollectDataManager.DataResultEntry.HITS);
          standardEntries.Add(RecollectDataManager.DataResultEntry.MISSES);
          standardEntries.Add(RecollectDataManager.DataResultEntry.NO_RESPONSE);
          standardEntries.Add(RecollectDataManager.DataResultEntry.TIME_SEC);
          break;
        case RecollectDataManager.Assessment.NEAR_TRANSFER:
          standardEntries.Add(RecollectDataManager.DataResultEntry.HIGHEST_LEVEL);
          // This is the only assessment with ACCURACY_FOR_EACH_LEVEL, which the other methods
          // route to dataForEachLevelDictionary.
          standardEntries.Add(RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL);
          break;
        case RecollectDataManager.Assessment.RUNNING_SPAN:
        case RecollectDataManager.Assessment.LETTERNUM_SPAN:
        case RecollectDataManager.Assessment.ORIGINAL_CORSI:
        case RecollectDataManager.Assessment.SIMPLE_CORSI:
          standardEntries.Add(RecollectDataManager.DataResultEntry.SCORE);
          standardEntries.Add(RecollectDataManager.DataResultEntry.PARTIAL_SCORE);
          standardEntries.Add(RecollectDataManager.DataResultEntry.SPAN);
          break;
        case RecollectDataManager.Assessment.SYMMETRY_SPAN:
        case RecollectDataManager.Assessment.COMPLEX_CORSI:
          standardEntries.Add(RecollectDataManager.DataResultEntry.SCORE);
          standardEntries.Add(RecollectDataManager.DataResultEntry.PARTIAL_SCORE);
          standardEntries.Add(RecollectDataManager.DataResultEntry.SPAN);
          standardEntries.Add(RecollectDataManager.DataResultEntry.ACCURACY);
          break;
        case RecollectDataManager.Assessment.CANCELLATION_LETTERS:
        case RecollectDataManager.Assessment.CANCELLATION_DOGS:
        case RecollectDataManager.Assessment.CANCELLATION_MONKEYS:
        case RecollectDataManager.Assessment.CANCELLATION_MIXED:
          standardEntries.Add(RecollectDataManager.DataResultEntry.HITS);
          standardEntries.Add(RecollectDataManager.DataResultEntry.MISSES);
          standardEntries.Add(RecollectDataManager.DataResultEntry.FALSE_ALARM);
          standardEntries.Add(RecollectDataManager.DataResultEntry.CORRECT_REJECT);
          standardEntries.Add(RecollectDataManager.DataResultEntry.NUM_ROWS);
          standardEntries.Add(RecollectDataManager.DataResultEntry.TOTAL_NUM_MINUS_ERRORS);
          break;
        case RecollectDataManager.Assessment.DOGS_AND_MONKEYS_DOGS:
          standardEntries.Add(RecollectDataManager.DataResultEntry.RESPONSE_TIME_DOGS);
          standardEntries.Add(RecollectDataManager.DataResultEntry.ACCURACY);
          break;
        case RecollectDataManager.Assessment.DOGS_AND_MONKEYS_MONKEYS:
          standardEntries.Add(RecollectDataManager.DataResultEntry.RESPONSE_TIME_MONKEYS);
          standardEntries.Add(RecollectDataManager.DataResultEntry.ACCURACY);
          break;
        case RecollectDataManager.Assessment.DOGS_AND_MONKEYS_MIXED:
          standardEntries.Add(RecollectDataManager.DataResultEntry.RESPONSE_TIME_DOGS);
          standardEntries.Add(RecollectDataManager.DataResultEntry.RESPONSE_TIME_MONKEYS);
          standardEntries.Add(RecollectDataManager.DataResultEntry.ACCURACY);
          break;
      }
      return standardEntries.ToArray();
    }

    /// <summary>
    /// Works in two passes: the first finds the longest array across all entries, and the second
    /// pads each array to that length with leading zeros and saves it.
    /// </summary>
    private void AdjustSize() {
      var maxSize = 0;
      var necessaryEntries = NecessaryEntries();
      foreach (var entry in necessaryEntries) {
        if (entry == RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
          // Size also pads this entry's levels to their own longest length before returning that
          // length.
          maxSize = Mathf.Max(maxSize, dataForEachLevelDictionary[entry].Size());
        } else {
          maxSize = Mathf.Max(maxSize, dataDictionary[entry].values.Length);
        }
      }
      foreach (var entry in necessaryEntries) {
        if (entry == RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
          dataForEachLevelDictionary[entry].AdjustSize(maxSize);
        } else {
          dataDictionary[entry].AdjustSize(maxSize);
        }
      }
    }
  }

  /// <summary>
  /// Results of the games in the current session, one array element per game, stored under the
  /// SESSION keys.
  /// </summary>
  public class RecollectSessionData : RecollectData {
    public RecollectSessionData(RecollectDataManager.Assessment assessment) {
      InitializeRecollectData(assessment, true);
    }

    public void AppendData(
        Dictionary<RecollectDataManager.DataResultEntry, float> currentGameData,
        Dictionary<int, float> accuracyForEachLevel) {
      var necessaryEntries = NecessaryEntries();

      // Every entry is checked before anything is appended, and a missing one returns early. A
      // failed log therefore never leaves the arrays at different lengths.
      foreach (var entry in necessaryEntries) {
        if (entry != RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL &&
            !currentGameData.ContainsKey(entry)) {
          Debug.LogError($"Error: The entry {entry.ToString()} should be recorded from the " +
                         "last game. Data log failed.");
          return;
        } else if (entry == RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL &&
                   accuracyForEachLevel.Count == 0) {
          Debug.LogError($"Error: The entry {entry.ToString()} should be recorded from the " +
                         "last game. Data log failed.");
          return;
        }
      }

      foreach (var entry in necessaryEntries) {
        if (entry == RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
          // Each level's accuracy goes into that level's own array. Levels not reached in this
          // game get nothing, so per-level arrays can differ in length.
          foreach (KeyValuePair<int, float> pair in accuracyForEachLevel) {
            dataForEachLevelDictionary[entry].Append(pair.Value, pair.Key);
          }
        } else {
          dataDictionary[entry].Append(currentGameData[entry]);
        }
      }
    }

    // -1 means the entry is not available.
    public float GetOverallValue(RecollectDataManager.DataResultEntry entry, int level = 0) {
      // Chooses how a session collapses to one value. END_LEVEL takes the last game, SCORE and
      // HIGHEST_LEVEL take the maximum, per-level accuracy takes the first nonzero value, and
      // every other entry takes the first element.
      switch (entry) {
        case RecollectDataManager.DataResultEntry.END_LEVEL:
          if (dataDictionary[entry].values.Length < 1) {
            return -1;
          }
          return dataDictionary[entry].values[dataDictionary[entry].values.Length - 1];
        //For the following, "overall" value is the best score out of all data entries.
        case RecollectDataManager.DataResultEntry.SCORE:
        case RecollectDataManager.DataResultEntry.HIGHEST_LEVEL:
          if (dataDictionary[entry].values.Length == 0) {
            return -1;
          }
          // For values [3, 5, 4], the loop returns 5.
          var maxVal = 0f;
          for (var i = 0; i < dataDictionary[entry].values.Length; i++) {
            maxVal = Mathf.Max(maxVal, dataDictionary[entry].values[i]);
          }
          return maxVal;
        case RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL:
          if (!dataForEachLevelDictionary.ContainsKey(entry)) {
            return -1;
          }
          if (!dataForEachLevelDictionary[entry].values.ContainsKey(level)) {
            return -1;
          }
          if (dataForEachLevelDictionary[entry].values[level].Length == 0) {
            return -1;
          }
          // Per-level accuracy uses the first value recorded for that level. Leading zeros come from
          // left-padding on reload and are skipped.
          var levelValues = dataForEachLevelDictionary[entry].values[level];
          foreach (var levelValue in levelValues) {
            if (levelValue != 0) {
              return levelValue;
            }
          }
          // If all values are zero this returns 0 rather than -1, so the level walk in
          // RecollectOverallData.AppendData still records this level.
          return 0;
      }

      // Entries this assessment does not record return -1.
      if (!dataDictionary.ContainsKey(entry)) {
        return -1;
      }
      if (dataDictionary[entry].values.Length == 0) {
        return -1;
      }
      // For entries such as MONTH and DATE this is the session's first game, so the overall row
      // carries that game's time.
      return dataDictionary[entry].values[0];
    }
  }

  /// <summary>
  /// One condensed row per completed session, stored under the OVERALL keys; graphs and stats read
  /// from here.
  /// </summary>
  public class RecollectOverallData : RecollectData {
    public RecollectOverallData(RecollectDataManager.Assessment assessment) {
      InitializeRecollectData(assessment, false);
    }

    public void AppendData(RecollectSessionData sessionData) {
      var necessaryEntries = NecessaryEntries();

      foreach (var entry in necessaryEntries) {
        if (entry == RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
          // Walks levels 1, 2, 3 and on until GetOverallValue returns -1. A session with levels 1
          // and 2 appends those two and stops at 3, and a missing level ends the walk even if
          // higher levels exist.
          for (var level = 1; sessionData.GetOverallValue(entry, level) >= 0; level++) {
            dataForEachLevelDictionary[entry].Append(sessionData.GetOverallValue(entry, level),
                                                     level);
          }
        } else {
          dataDictionary[entry].Append(sessionData.GetOverallValue(entry));
        }
      }
    }

    /// <summary>
    /// level is used only for ACCURACY_FOR_EACH_LEVEL and must then be 1 or more. The stored array
    /// itself is returned, not a copy.
    /// </summary>
    public float[] GetDataAsArray(RecollectDataManager.DataResultEntry entry, int level = 0) {
      if (entry == RecollectDataManager.DataResultEntry.ACCURACY_FOR_EACH_LEVEL) {
        if (level == 0) {
          Debug.LogError("GetDataAsArray() with entry = Accuracy for each level " +
                         "should be called with level value assigned to a value " +
                         "greater than zero.");
          return new float[0];
        }
        // An unknown level gives an empty array, which GetStats treats as the signal to stop
        // asking for higher levels.
        if (!dataForEachLevelDictionary[entry].values.ContainsKey(level)) {
          return new float[0];
        }
        return dataForEachLevelDictionary[entry].values[level];
      } else {
        // entry must be one of NecessaryEntries for this assessment, because the dictionary
        // indexer throws for any other key.
        return dataDictionary[entry].values;
      }
    }
  }

  /// <summary>
  /// One entry's values for one assessment, mirrored to a single PlayerData key built by
  /// GetPlayerDataID.
  /// </summary>
  public class DataArray {
    public float[] values { get; private set; }
    protected RecollectDataManager.DataResultEntry dataResultEntry;
    protected string playerDataID;

    public bool dataExists;

    public DataArray(RecollectDataManager.DataResultEntry dataEntry,
                     RecollectDataManager.Assessment assessment,
                     bool isSessionData) {
      playerDataID = GetPlayerDataID(assessment, dataEntry, isSessionData);
      // Loads the stored JSON array if the key exists; otherwise the array starts empty.
      values = PlayerData.HasKey(playerDataID)
          ? PlayerData
          .GetJsonArray(playerDataID, default(JsonArray))
          .JsonArrayToFloatList()
          .ToArray()
          : new float[0];
      // Padding zeros count here, so any non-empty array marks data as existing.
      dataExists = values.Length != 0;
    }

    /// <summary>
    /// Copies the values into an array one element longer; for example, [2, 4] plus 7 gives [2, 4,
    /// 7]. Storage is untouched until Save.
    /// </summary>
    public void Append(float newValue) {
      var newArray = new float[values.Length + 1];
      for (var i = 0; i < values.Length; i++) {
        newArray[i] = values[i];
      }
      newArray[values.Length] = newValue;
      values = newArray;
      dataExists = values.Length != 0;
    }

    public void Save() {
      PlayerData.SetJsonArray(playerDataID,
                              values
                                  .OfType<float>()
                                  .ToList()
                                  .FloatListToJsonArray());
    }

    /// <summary>
    /// Unlike Append, Reset writes the empty array at once.
    /// </summary>
    public void Reset() {
      values = new float[0];
      Save();
    }

    protected string GetPlayerDataID(RecollectDataManager.Assessment assessment,
                                     RecollectDataManager.DataResultEntry entry,
                                     bool isSessionData) {
      // Keys take the form assessment_entry_SESSION or assessment_entry_OVERALL, for example
      // NBACK_SCORE_SESSION, so session and overall data never share a key.
      return assessment.ToString() + "_" + entry.ToString() + "_" +
          (isSessionData ? "SESSION" : "OVERALL");
    }

    /// <summary>
    /// Left-pads with zeros up to size, so [5, 7] with size 4 becomes [0, 0, 5, 7]. size must be at
    /// least values.Length; both callers pass a maximum length, which guarantees this.
    /// </summary>
    public void AdjustSize(int size) {
      var newValues = new float[size];
      for (var i = 0; i < size - values.Length; i++) {
        newValues[i] = 0;
      }
      for (var i = size - values.Length; i < size; i++) {
        newValues[i] = values[i - (size - values.Length)];
      }
      values = newValues;
      dataExists = values.Length != 0;
      // Saves immediately, so just constructing a RecollectData writes the padded arrays back.
      Save();
    }
  }

  /// <summary>
  /// Keeps a separate float array per level, each under the base key plus _LEVEL_ and the level
  /// number.
  /// </summary>
  public class DataArrayForEachLevel : DataArray {
    /// <summary>
    /// Hides the base values property, as Save, Reset and AdjustSize below hide theirs.
    /// RecollectData reaches these objects through a dictionary typed DataArrayForEachLevel, so its
    /// calls bind to the hiding members.
    /// </summary>
    public new Dictionary<int, float[]> values { get; private set; }

    public DataArrayForEachLevel(RecollectDataManager.DataResultEntry dataEntry,
                     RecollectDataManager.Assessment assessment,
                     bool isSessionData) : base(dataEntry, assessment, isSessionData) {
      playerDataID = GetPlayerDataID(assessment, dataEntry, isSessionData);
      values = new Dictionary<int, float[]>();
      var level = 1;

      dataExists = false;
      // Loads levels 1, 2 and on until the first missing key, so levels stored after a gap are not
      // read.
      while (PlayerData.HasKey(PlayerDataIDWithLevelValue(level))) {
        values[level] = PlayerData
            .GetJsonArray(PlayerDataIDWithLevelValue(level), default(JsonArray))
            .JsonArrayToFloatList().ToArray();
        if (values[level].Length != 0) {
          dataExists = true;
        }
        level++;
      }
    }

    /// <summary>
    /// Creates the level's array on first use, then appends the same way DataArray.Append does.
    /// </summary>
    public void Append(float newValue, int level) {
      if (!values.ContainsKey(level)) {
        values[level] = new float[0];
      }
      var newArray = new float[values[level].Length + 1];
      for (var i = 0; i < values[level].Length; i++) {
        newArray[i] = values[level][i];
      }
      newArray[values[level].Length] = newValue;
      values[level] = newArray;

      dataExists = values[level].Length != 0;
    }

    public new void Save() {
      foreach (KeyValuePair<int, float[]> pair in values) {
        PlayerData.SetJsonArray(PlayerDataIDWithLevelValue(pair.Key),
                                pair.Value
                                    .OfType<float>()
                                    .ToList()
                                    .FloatListToJsonArray());
      }
    }

    public new void Reset() {
      // Iterates a copied list because entries are replaced inside the loop. The keys are kept,
      // each holding an empty array.
      foreach (KeyValuePair<int, float[]> pair in values.ToList()) {
        values[pair.Key] = new float[0];
      }
      Save();
    }

    public new void AdjustSize(int size) {
      // The key list is copied because each key's array is replaced while looping.
      var keyList = values.Keys.ToList();
      foreach (var key in keyList) {
        var newValues = new float[size];
        for (var i = 0; i < size - values[key].Length; i++) {
          newValues[i] = 0;
        }
        for (var i = size - values[key].Length; i < size; i++) {
          newValues[i] = values[key][i - (size - values[key].Length)];
        }
        values[key] = newValues;
      }
      Save();
    }

    /// <summary>
    /// Before returning the longest level length, pads every level to it and saves. With no levels
    /// loaded it returns 0.
    /// </summary>
    public int Size() {
      var maxSize = 0;
      foreach (KeyValuePair<int, float[]> pair in values) {
        maxSize = Mathf.Max(pair.Value.Length, maxSize);
      }
      AdjustSize(maxSize);
      return maxSize;
    }

    private string PlayerDataIDWithLevelValue(int level) {
      // For level 2 the key ends in _LEVEL_2.
      return playerDataID + "_LEVEL_" + level.ToString();
    }
  }
}
