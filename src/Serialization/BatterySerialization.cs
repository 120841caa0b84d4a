/*
 * Keeps the in-memory catalogue of batteries loaded from JSON files, and loads, migrates, saves,
 * deletes and downloads them. Standard and custom files share one dictionary keyed by battery
 * name. Files under the current user's folder go to a second dictionary, and a non-empty user name
 * switches every name-based lookup to it. On load, a file whose stored version is below
 * DataFormatVersion is run through ApplyBatteryDataUpdates and rewritten, then turned into a
 * BatteryInfo with a unique name. Saving stamps the current version into the written JSON, so the
 * file loads without migration next time. The remaining methods follow sub-battery references and
 * stage properties to collect what a run needs, and write server responses into the battery
 * folders.
 */
using RALNOFEN.IO;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Web;
using LightJson;
using Stimuli;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Serialization
{
    /// <summary>
    /// Static state shared by every caller. The dictionaries start empty and are filled only
    /// through DeserializeAll, SetUser and AddBattery, so one of these has to run before any lookup
    /// finds a battery.
    /// </summary>
    public static class BatterySerialization
    {
        #region Fields
        /// <summary>
        /// Standard and Custom batteries, keyed by BatteryInfo.Name. Both folders share this
        /// dictionary, so a name can appear only once across them; DeserializeFile gives later
        /// duplicates a numbered suffix.
        /// </summary>
        private static readonly Dictionary<string, BatteryInfo> batteries = new Dictionary<string, BatteryInfo>();
        /// <summary>
        /// Batteries loaded from the current user's folder, keyed by name. SetUser and
        /// DeserializeAll clear and refill it, and it is only consulted through CurrentBatteries
        /// while a user is set.
        /// </summary>
        private static readonly Dictionary<string, BatteryInfo> userBatteries = new Dictionary<string, BatteryInfo>();
        /// <summary>
        /// Folder names passed to DataManagement, which turns them into paths under the data
        /// directory.
        /// </summary>
        const string STANDARD_BATTERY_DIR = "StandardBatteries";
        const string USER_BATTERY_DIR = "UserBatteries";
        const string CUSTOM_BATTERY_DIR = "Batteries";
        /// <summary>
        /// JSON key under which each battery file stores the format version it was written with.
        /// </summary>
        private static class Keys
        {
            public const string DataVersion = "Version";
        }
        /// <summary>
        /// Version that WriteBattery stamps into saved files and that loading compares against;
        /// files with a lower number are migrated and rewritten on load. The final migration step
        /// stamps this constant itself, so the constant and that step stay tied together.
        /// </summary>
        const int DataFormatVersion = 12;
        #endregion

        #region Properties
        /// <summary>
        /// Current user; null or empty means no user is active, and lookups then use the
        /// standard/custom dictionary.
        /// </summary>
        private static string userName = null;
        private static bool IsUserMode => !string.IsNullOrEmpty(userName);
        /// <summary>
        /// Only meaningful in user mode; Path.Combine throws when userName is null.
        /// </summary>
        private static string UserBatteryDir => System.IO.Path.Combine(USER_BATTERY_DIR, userName);
        /// <summary>
        /// The dictionary behind every name-based public lookup: GetBattery, HasBattery,
        /// GetSubBatteries, GetSharedAssessments and the download collectors.
        /// </summary>
        private static Dictionary<string, BatteryInfo> CurrentBatteries => IsUserMode ? userBatteries : batteries;
        #endregion Properties

        #region Data
        #region External Access
        /// <summary>
        /// Switches the active user and reloads only that user's folder; standard and custom
        /// batteries stay as they were loaded. Passing null or empty leaves the user dictionary
        /// empty and sends lookups back to the shared one.
        /// </summary>
        public static void SetUser(string userName)
        {
            BatterySerialization.userName = userName;

            // Cleared before loading so that batteries from a previous user never survive a
            // switch.
            userBatteries.Clear();
            if (IsUserMode)
            {
                // Only files ending in .json are read; anything else in the folder is ignored.
                foreach (var filePath in DataManagement.GetDataFiles(UserBatteryDir).Where(x => x.EndsWith(".json")))
                {
                    DeserializeFile(filePath, BatteryFolder.User);
                }
            }
        }

        /// <summary>
        /// Maps a folder kind to the directory name handed to DataManagement. Any value not listed
        /// falls through to the custom directory, the same as Custom.
        /// </summary>
        static string GetBatteryDir(BatteryFolder batteryFolder)
        {
            switch (batteryFolder)
            {
                case BatteryFolder.Standard:
                    return STANDARD_BATTERY_DIR;
                case BatteryFolder.User:
                    return UserBatteryDir;
                case BatteryFolder.Custom:
                default:
                    return CUSTOM_BATTERY_DIR;
            }
        }

        /// <summary>
        /// Standard and Custom both resolve to the shared dictionary and User to its own. Because
        /// of this, a Custom battery cannot keep the name of a Standard one.
        /// </summary>
        static Dictionary<string, BatteryInfo> GetBatteriesDict(BatteryFolder batteryFolder)
        {
            switch (batteryFolder)
            {
                case BatteryFolder.User:
                    return userBatteries;
                case BatteryFolder.Custom:
                case BatteryFolder.Standard:
                default:
                    return batteries;
            }
        }

        /// <summary>
        /// Looks in whichever dictionary is current and returns null, rather than throwing, when
        /// the name is unknown.
        /// </summary>
        public static BatteryInfo GetBattery(string name)
        {
            if (!CurrentBatteries.ContainsKey(name))
            {
                return null;
            }

            return CurrentBatteries[name];
        }

        /// <summary>
        /// Names come from the stored BatteryInfo objects. Every insert in this class uses the
        /// battery's Name at that moment, so these match the keys.
        /// </summary>
        public static IEnumerable<string> GetBatteryNames()
        {
            return CurrentBatteries.Values.Select(x => x.Name);
        }

        /// <summary>
        /// Drops names listed in SystemSettings.HiddenBatteries; the hidden batteries themselves
        /// stay loadable by name.
        /// </summary>
        public static IEnumerable<string> GetVisibleBatteryNames()
        {
            return GetBatteryNames().Where(x => !SystemSettings.HiddenBatteries.Contains(x));
        }

        /// <summary>
        /// Full reload: clears both dictionaries and reads Standard, then Custom, then the user
        /// folder. The order matters for name clashes because Standard and Custom share a
        /// dictionary. A Custom file named like a Standard battery is loaded second and gets a
        /// numbered suffix, while the Standard one keeps its name.
        /// </summary>
        public static void DeserializeAll()
        {
            batteries.Clear();
            userBatteries.Clear();

            foreach (var filePath in DataManagement.GetDataFiles(STANDARD_BATTERY_DIR).Where(x => x.EndsWith(".json")))
            {
                DeserializeFile(filePath, BatteryFolder.Standard);
            }
            foreach (var filePath in DataManagement.GetDataFiles(CUSTOM_BATTERY_DIR).Where(x => x.EndsWith(".json")))
            {
                DeserializeFile(filePath, BatteryFolder.Custom);
            }
            if (IsUserMode)
            {
                foreach (var filePath in DataManagement.GetDataFiles(UserBatteryDir).Where(x => x.EndsWith(".json")))
                {
                    DeserializeFile(filePath, BatteryFolder.User);
                }
            }

            // Prunes hidden-battery entries that no longer name anything in the shared dictionary;
            // user batteries are not consulted here. ToArray takes a copy so the set can be edited
            // during the loop, and settings are saved only when at least one entry was removed.
            var batteryHidden = false;
            foreach (var batteryName in SystemSettings.HiddenBatteries.ToArray())
            {
                if (!batteries.ContainsKey(batteryName))
                {
                    SystemSettings.HiddenBatteries.Remove(batteryName);
                    batteryHidden = true;
                }
            }
            if (batteryHidden) SystemSettings.Serialize(); // Save in case a resource was purged for hidden-ness
        }

        /// <summary>
        /// Loads one battery file into the dictionary for its folder. The onLoad callback migrates
        /// old data in place and writes it back, builds the BatteryInfo and resolves name clashes.
        /// For custom files it also moves the file to match the battery name. It records the final
        /// path before adding the entry.
        /// </summary>
        private static void DeserializeFile(string filePath, BatteryFolder folder)
        {
            if (folder == BatteryFolder.Custom)
            {
                
                // A custom file named autolaunch.json is never loaded as a battery.
                if (Path.GetFileName(filePath) == "autolaunch.json")
                {
                    return;
                }
                

            }

            FileReader.ReadJsonFile(
                filePath: filePath,
                onLoad: (batteryData) =>
                {

                    // Files older than DataFormatVersion are upgraded and saved, so migration runs
                    // once per file. The migrated object already carries the new version number,
                    // because each migration step stamps it.
                    var dataVersion = batteryData[Keys.DataVersion].AsInteger;
                    if (dataVersion < DataFormatVersion)
                    {
                        ApplyBatteryDataUpdates(batteryData);
                        FileWriter.WriteJson(filePath, () => { return batteryData; });
                    }



                    // Built from the migrated JSON when migration ran, so BatteryInfo is handed
                    // data in the current format.
                    var batteryInfo = new BatteryInfo(batteryData, folder);



                    var dict = GetBatteriesDict(folder);
                    // ensure that all batteries get a unique internal name
                    if (dict.ContainsKey(batteryInfo.Name))
                    {
                        // Tries suffixes from 1 upward until one is free. Example: with "Memory"
                        // and "Memory (1)" already loaded, a third "Memory" becomes "Memory (2)".
                        // Only the in-memory name changes here; the file content is not rewritten.
                        var baseName = batteryInfo.Name;

                        int i = 1;
                        while (dict.ContainsKey($"{baseName} ({i})")) i++;

                        // Logged as an error, but loading continues under the new name.
                        Debug.LogError($"Battery named {batteryInfo.Name} already loaded.  Moving to {baseName} ({i}).");
                        batteryInfo.Name = $"{baseName} ({i})";
                    }

                    if (folder == BatteryFolder.Custom)
                    {
                        // Only custom batteries are moved on disk. If the file's path differs from
                        // the one derived from the name, which may now carry a suffix, and nothing
                        // exists at that target, the file is moved there. If the target exists,
                        // the file stays where it is. Example: a custom battery named "Reaction"
                        // stored as other.json is moved to Reaction.json in the custom directory.
                        var desiredFilePath = batteryInfo.GetDesiredFilePath();
                        if (filePath != desiredFilePath && !File.Exists(desiredFilePath))
                        {
                            Debug.LogWarning("Battery Name/Path Mismatch, corrected: \"" + filePath + "\" to \"" + desiredFilePath + "\"");
                            File.Move(filePath, desiredFilePath);
                            filePath = desiredFilePath;
                        }
                    }

                    // Records where the battery lives, so DeleteBattery and AddBattery delete or
                    // overwrite that exact file.
                    batteryInfo.filePath = filePath;
                    dict.Add(batteryInfo.Name, batteryInfo);
                });
        }
        

        /// <summary>
        /// Removes a battery from the shared standard/custom dictionary and deletes its file when a
        /// path is recorded and the file exists. User batteries are not looked up here. Returns
        /// false when the name is not loaded, leaving the disk untouched.
        /// </summary>
        public static bool DeleteBattery(string name)
        {
            if (batteries.ContainsKey(name))
            {
                var battery = batteries[name];
                batteries.Remove(name);

                if (!string.IsNullOrEmpty(battery.filePath) && File.Exists(battery.filePath))
                {
                    File.Delete(battery.filePath);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the given user's whole battery folder from disk. Errors from the recursive
        /// delete are logged and swallowed, so the caller gets no failure signal. The in-memory
        /// user dictionary is not touched.
        /// </summary>
        public static void DeleteUserBatteries(string userName)
        {
            var dir = Path.Combine(RALNOFEN.IO.DataManagement.PathForDataDirectory(USER_BATTERY_DIR, false), userName);
            if (Directory.Exists(dir))
            {
                try
                {
                    Directory.Delete(dir, recursive: true);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        /// <summary>
        /// Adds or replaces a battery in the dictionary for its folder, writes it to disk and
        /// reports what happened. Without replace, a clash returns OverwriteLocked when the
        /// existing entry is not Custom and OverwriteQuery when it is, so the caller can ask before
        /// overwriting. Nothing is written in either case.
        /// </summary>
        public static SaveDataResult AddBattery(BatteryInfo battery, bool replace = false)
        {
            var dict = GetBatteriesDict(battery.batteryFolder);
            if (dict.ContainsKey(battery.Name))
            {
                var oldBattery = dict[battery.Name];

                if (!replace)
                {
                    if (oldBattery.batteryFolder != BatteryFolder.Custom)
                    {
                        return SaveDataResult.OverwriteLocked;
                    }
                    else
                    {
                        return SaveDataResult.OverwriteQuery;
                    }
                }

                // Replacing a non-Custom battery turns the new one into a Custom battery at a
                // fresh path and deletes the old file. The dictionary chosen above is kept, so the
                // entry stays under the same name.
                if (oldBattery.batteryFolder != BatteryFolder.Custom)
                {
                    battery.batteryFolder = BatteryFolder.Custom;
                    battery.filePath = FilePath.NextAvailableFilePath(battery.GetDesiredFilePath());

                    // Delete the previous file
                    if (File.Exists(oldBattery.filePath))
                    {
                        File.Delete(oldBattery.filePath);
                    }
                }
                else
                {
                    // Replacing a Custom battery reuses its file path, so the existing file is
                    // overwritten in place.
                    battery.filePath = oldBattery.filePath;
                }

                // Overwrites the entry under the same name, then writes the file at the path
                // chosen above.
                dict[battery.Name] = battery;
                WriteBattery(battery);
                return SaveDataResult.Overwritten;
            }

            // A new name gets a path from NextAvailableFilePath, based on the path derived from
            // its folder and name.
            battery.filePath = FilePath.NextAvailableFilePath(battery.GetDesiredFilePath());
            dict.Add(battery.Name, battery);
            WriteBattery(battery);
            return SaveDataResult.SavedNew;
        }

        /// <summary>
        /// Reports whether a battery differs from the stored copy with the same name. A battery
        /// with no stages counts as unchanged, and one whose name is not stored counts as changed.
        /// Otherwise both are serialized without pretty printing and compared as strings, so any
        /// difference in their serialized text counts as a change.
        /// </summary>
        public static bool HasUnsavedChanges(BatteryInfo info)
        {
            if (info.StageCount == 0)
            {
                return false;
            }

            var dict = GetBatteriesDict(info.batteryFolder);
            if (!dict.ContainsKey(info.Name))
            {
                return true;
            }

            string battery1 = info.Serialize().ToString(prettyPrint: false);
            string battery2 = dict[info.Name].Serialize().ToString(prettyPrint: false);
            return battery1 != battery2;
        }

        /// <summary>
        /// Serializes the battery and adds the current version key before writing, so the saved
        /// file is not migrated on its next load. The JSON is built inside the callback handed to
        /// FileWriter.
        /// </summary>
        static void WriteBattery(BatteryInfo battery)
        {
            FileWriter.WriteJson(battery.filePath, () => 
            {
                var json = battery.Serialize();
                json.Add(Keys.DataVersion, DataFormatVersion);
                return json;
            });
        }
        #endregion External Access
        #endregion Data

        #region Migrations
        /// <summary>
        /// Upgrades a battery JSON object in place, one version step at a time. Each block runs
        /// only while the stored version is below its target and then stamps that target. So a file
        /// at version 4 skips the first three blocks and runs the rest in order. Most steps walk
        /// only the top-level Stages array; versions 8 and 10 recurse into every nested object.
        /// </summary>
        public static void ApplyBatteryDataUpdates(LightJson.JsonObject batteryData)
        {
            // Apply necessary migration steps to bring batteryData up to the latest version.
            // Versioned migrations usually follow the form of:
            //   if (batteryData[Keys.DataVersion] < n)
            //   {
            //       <Do some upgrading to the data>
            //       batteryData[Keys.DataVersion] = n;
            //   }

            JsonValue val;

            // Versions 2 to 4 only touch LocalAssessment stages, handing the embedded Assessment
            // object to AssessmentSerialization for the matching upgrade.
            if (batteryData[Keys.DataVersion] < 2)
            {
                val = batteryData["Stages"];
                foreach (JsonValue item in val.AsJsonArray)
                {
                    var stage = (JsonObject)item;
                    if (stage["Type"] == "LocalAssessment")
                    {
                        val = stage["Assessment"];
                        AssessmentSerialization.UpdateAssessmentToVer2(val.AsJsonObject);
                    }
                }

                batteryData[Keys.DataVersion] = 2;
            }

            if (batteryData[Keys.DataVersion] < 3)
            {
                val = batteryData["Stages"];
                foreach (JsonValue item in val.AsJsonArray)
                {
                    var stage = (JsonObject)item;
                    if (stage["Type"] == "LocalAssessment")
                    {
                        val = stage["Assessment"];
                        AssessmentSerialization.UpdateAssessmentToVer3(val.AsJsonObject);
                    }
                }

                batteryData[Keys.DataVersion] = 3;
            }

            if (batteryData[Keys.DataVersion] < 4)
            {
                val = batteryData["Stages"];
                foreach (JsonValue item in val.AsJsonArray)
                {
                    var stage = (JsonObject)item;
                    if (stage["Type"] == "LocalAssessment")
                    {
                        val = stage["Assessment"];
                        AssessmentSerialization.UpdateAssessmentToVer4(val.AsJsonObject);
                    }
                }

                batteryData[Keys.DataVersion] = 4;
            }

            // Version 5 adds the battery-level Type "Custom" and reshapes each stage by its type,
            // mostly moving an old label field into a new StageLabel with a type prefix. A stage
            // type not listed here throws, which aborts the whole migration for this file.
            if (batteryData[Keys.DataVersion] < 5)
            {
                batteryData.Add("Type", new JsonValue("Custom"));

                val = batteryData["Stages"];
                foreach (var itemVal in val.AsJsonArray)
                {
                    var item = itemVal.AsJsonObject;

                    // This is a giant switch statement to update each stage type to the new version.
                    val = item["Type"];
                    switch (val.AsString)
                    {
                        case "Instruction":
                            item.Add("StageLabel", "Instructions: " + item["Header"].AsString);
                            // Merges the Text of each old instruction entry into one string, one
                            // entry per line. Example: entries "Look" and "Press" become
                            // "Look\nPress" under InstructionsText.
                            var joinedInstructions = string.Join("\n", item["Instructions"].AsJsonArray.Select(x => x.AsJsonObject["Text"].AsString));
                            item.Remove("Instructions");
                            item.Add("InstructionsText", joinedInstructions);
                            break;
                        case "SubBattery":
                            item.Add("StageLabel", "SubBattery: " + item["StageName"].AsString);
                            item.Remove("StageName");
                            break;
                        case "ConditionalSubBattery":
                            item.Add("StageLabel", "Conditional SubBattery: " + item["StageName"].AsString);
                            item.Remove("StageName");
                            break;
                        case "Survey":
                            // Survey stages become Likert stages, and Label, Title and OutputKey
                            // are renamed to StageLabel (with a prefix), Header and
                            // ResponseVariable.
                            item["Type"] = new JsonValue("Likert");
                            item.Add("StageLabel", "Likert: " + item["Label"].AsString);
                            item.Remove("Label");
                            item.Add("Header", item["Title"].AsString);
                            item.Remove("Title");
                            item.Add("ResponseVariable", item["OutputKey"].AsString);
                            item.Remove("OutputKey");
                            break;
                        case "Input":
                            item.Add("StageLabel", "Input: " + item["Header"].AsString);

                            // The old Inputs array is reused as Elements. Each entry is tagged
                            // "Input Value" and its Label becomes ItemTitle. The Report case below
                            // does the same with "Report Value".
                            var inputs = item["Inputs"].AsJsonArray;
                            item.Remove("Inputs");
                            foreach (var input in inputs)
                            {
                                var jObj = (JsonObject)input;
                                jObj.Add("Type", "Input Value");
                                jObj.Add("ItemTitle", jObj["Label"].AsString);
                                jObj.Remove("Label");
                            }

                            item.Add("Elements", inputs);
                            break;
                        case "Script":
                            item.Add("StageLabel", "Script: " + item["Header"].AsString);
                            item.Remove("Header");
                            break;
                        case "Break":
                            item.Add("StageLabel", "Break");
                            break;
                        case "Report":
                            item.Add("StageLabel", "Report: " + item["Header"].AsString);
                            var reports = item["Reports"].AsJsonArray;
                            item.Remove("Reports");
                            foreach (var report in reports)
                            {
                                var jObj = (JsonObject)report;
                                jObj.Add("Type", "Report Value");
                                jObj.Add("ItemTitle", jObj["Label"].AsString);
                                jObj.Remove("Label");
                            }

                            item.Add("Elements", reports);
                            break;
                        case "DogsAndMonkeys":
                            item.Add("StageLabel", "Dogs & Monkeys: " + item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            break;
                        case "MatrixReasoning":
                            item.Add("StageLabel", "UCMRT: " + item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            break;
                        case "TrailMakingInstructions":
                            item.Add("StageLabel", "Trail Making Instructions: " + item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            break;
                        case "TrailMakingDemonstration":
                            item.Add("StageLabel", "Trail Making Demo: " + item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            break;
                        case "TrailMakingTask":
                            item.Add("StageLabel", "Trail Making Task: " + item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            // Old flat error fields are folded into an ErrorBehavior object.
                            // Example: StopOnError true with MaximumErrors 3 gives Type
                            // StopOnError and MaximumErrors 3 plus the seconds and variable
                            // fields. A false value gives only Type IgnoreErrors. In both cases
                            // the old MaximumErrors, MaximumSeconds and ErrorVariable keys stay on
                            // the stage.
                            var errorBehavior = new LightJson.JsonObject();
                            val = item.Get("StopOnError", false);
                            if (val.AsBoolean)
                            {
                                errorBehavior.Add("Type", "StopOnError");
                                errorBehavior.Add("MaximumErrors", item["MaximumErrors"]);
                                errorBehavior.Add("MaximumSeconds", item["MaximumSeconds"]);
                                errorBehavior.Add("ErrorVariable", item["ErrorVariable"]);
                            }
                            else
                            {
                                errorBehavior.Add("Type", "IgnoreErrors");
                            }
                            item.Add("ErrorBehavior", errorBehavior);
                            item.Remove("StopOnError");
                            break;
                        case "WordListInstructions":
                            item.Add("StageLabel", item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            break;
                        case "WordListShowList":
                            // The two word list stages get new types, WordListShowWords and
                            // Recording, and ShowContinueArrow set to false.
                            item["Type"] = "WordListShowWords";
                            item.Add("StageLabel", item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            item.Add("ShowContinueArrow", false);
                            break;
                        case "WordListRecall":
                            item["Type"] = "Recording";
                            item.Add("StageLabel", item["AssessmentLabel"].AsString);
                            item.Remove("AssessmentLabel");
                            item.Add("ShowContinueArrow", false);
                            break;
                        // Assessment stages pass through unchanged at this step.
                        case "LocalAssessment":
                            break;
                        case "SharedAssessment":
                            break;
                        default:
                            throw new Exception("Unknown Element: " + item["Type"].AsString);
                    }
                }

                batteryData[Keys.DataVersion] = 5;
            }

            // Version 6 changes each QuestionSingle stage whose condition fields are both
            // non-blank. It gets a "Stage Precursor" of type String Comparison: the old variable
            // name goes under Keys.ValueA, the old value becomes ValueB, and RunOnEquality is
            // true. The old fields are then removed. Stages with either field blank are left as
            // they are.
            if (batteryData[Keys.DataVersion] < 6)
            {
                val = batteryData["Stages"];
                JsonObject batteryObj;
                foreach (var stageVal in val.AsJsonArray)
                {
                    batteryObj = (JsonObject)stageVal;
                    if (batteryObj["Type"] == "QuestionSingle" &&
                        !string.IsNullOrWhiteSpace(batteryObj["ConditionVariableName"]) &&
                        !string.IsNullOrWhiteSpace(batteryObj["ConditionVariableValue"]))
                    {
                        batteryObj["Stage Precursor"] = new JsonObject()
                        {
                            ["Type"] = "String Comparison",
                            ["ValueB"] = batteryObj["ConditionVariableValue"],
                            ["RunOnEquality"] = true,
                            ["Keys"] = new JsonObject()
                            {
                                ["ValueA"] = batteryObj["ConditionVariableName"]
                            }
                        };
                        batteryObj.Remove("ConditionVariableName");
                        batteryObj.Remove("ConditionVariableValue");
                    }
                }

                batteryData[Keys.DataVersion] = 6;
            }

            // Version 7 moves MinSequenceLength and MaxSequenceLength of CorsiBlocks stages into a
            // TrialSettings object of type Default.
            if (batteryData[Keys.DataVersion] < 7)
            {
                val = batteryData["Stages"];
                JsonObject batteryObj;
                foreach (var stageVal in val.AsJsonArray)
                {
                    batteryObj = (JsonObject)stageVal;
                    val = batteryObj["Type"];
                    if (val.AsString == "CorsiBlocks")
                    {
                        var jObj = new LightJson.JsonObject();
                        jObj.Add("Type", "Default");
                        jObj.Add("MinSequenceLength", batteryObj["MinSequenceLength"]);
                        jObj.Add("MaxSequenceLength", batteryObj["MaxSequenceLength"]);
                        batteryObj.Add("TrialSettings", jObj);
                        batteryObj.Remove("MinSequenceLength");
                        batteryObj.Remove("MaxSequenceLength");
                    }
                }

                batteryData[Keys.DataVersion] = 7;
            }

            // Version 8 rewrites script text in every string value of each stage, at any depth.
            if (batteryData[Keys.DataVersion] < 8)
            {
                val = batteryData["Stages"];
                JsonObject batteryObj;
                foreach (var stageVal in val.AsJsonArray)
                {
                    batteryObj = (JsonObject)stageVal;

                    UpdateScriptsToVersion8(batteryObj);
                    
                    
                }

                batteryData[Keys.DataVersion] = 8;
            }


            // Version 9 switches nBackTask stages whose StimSet is "Audio" to "AudioTones"; other
            // StimSet values are kept.
            if (batteryData[Keys.DataVersion] < 9)
            {
                val = batteryData["Stages"];
                JsonObject batteryObj;
                JsonValue targetVal;
                foreach (var stageVal in val.AsJsonArray)
                {
                    batteryObj = (JsonObject)stageVal;
                    val = batteryObj["Type"];
                    if (val.AsString == "nBackTask" && batteryObj.ContainsKey("StimSet", out targetVal) && targetVal == "Audio")
                    {
                        batteryObj.Remove("StimSet");
                        batteryObj.Add("StimSet", "AudioTones");
                    }
                }
                
                batteryData[Keys.DataVersion] = 9;
            }


            // Version 10 renames the Recency Weighted Accuracy starting ratio, searching each
            // stage at any depth.
            if (batteryData[Keys.DataVersion] < 10)
            {
                val = batteryData["Stages"];
                JsonObject batteryObj;
                foreach (var stageVal in val.AsJsonArray)
                {
                    batteryObj = (JsonObject)stageVal;

                    UpdateObjectIfRWA(batteryObj);
                }

                batteryData[Keys.DataVersion] = 10;
            }
            
            // Version 11 turns the old Sequence Algorithm of MotTask and UfovTask stages into an
            // Adaptive Difficulty Algorithm.
            if (batteryData[Keys.DataVersion] < 11)
            {
                val = batteryData["Stages"];
                JsonObject batteryObj;
                foreach (var stageVal in val.AsJsonArray)
                {
                    batteryObj = (JsonObject)stageVal;

                    UpdateObjectIfMotOrUfov(batteryObj);
                }

                batteryData[Keys.DataVersion] = 11;
            }

            // Version 12 replaces the UfovTask timing fields with value-source objects.
            if (batteryData[Keys.DataVersion] < 12)
            {
                
                val = batteryData["Stages"];
                JsonObject batteryObj;
                foreach (var stageVal in val.AsJsonArray)
                {
                    batteryObj = (JsonObject)stageVal;

                    UpdateUfovValueSources(batteryObj);
                }
                

                // Stamped with DataFormatVersion, which is 12 here, so after this block the object
                // carries the same version number that WriteBattery writes.
                batteryData[Keys.DataVersion] = DataFormatVersion;
            }



        }

        /// <summary>
        /// Walks every object and array under data and rewrites script calls inside string values.
        /// Example: "Math.Clamp(x, 0, 1)" becomes "GeneralMath.Clamp(x, 0, 1)". "GeneralMath.Clamp"
        /// itself contains "Math.Clamp", so a second pass would prefix it again. The version 8
        /// check keeps this to one pass per file.
        /// </summary>
        private static void UpdateScriptsToVersion8(JsonObject data)
        {
            foreach(var (key, val) in data)
            {
                if(val.IsJsonObject)
                {
                    UpdateScriptsToVersion8(val.AsJsonObject);
                    continue;
                }
                else if(val.IsJsonArray)
                {
                    foreach(var arrayElement in val.AsJsonArray)
                    {
                        if(arrayElement.IsJsonObject)
                        {
                            UpdateScriptsToVersion8(arrayElement.AsJsonObject);
                        }
                    }

                    continue;
                }
                else if(val.IsString)
                {
                    var script = val.AsString;
                    var hasChanged = false;
                    if(script.Contains("Math.Clamp"))
                    {
                        hasChanged = true;
                        script = script.Replace("Math.Clamp", "GeneralMath.Clamp");
                    }
                   if(script.Contains("Math.IsNaN"))
                    {
                        hasChanged = true;
                        script = script.Replace("Math.IsNaN", "double.IsNaN");
                    }
                    // Writes back only when a replacement happened; other strings are left
                    // untouched.
                    if(hasChanged) {
                        data[key] = script;
                    }
                }
            }
        }

        /// <summary>
        /// Renames StartingRatio on any Recency Weighted Accuracy object, then recurses into every
        /// nested object and array element, so such objects are found at any depth. Example:
        /// StartingRatio 0.8 becomes InitialRatio 0.8 and ProgressionRatio 0.8.
        /// </summary>
        private static void UpdateObjectIfRWA(JsonObject obj)
        {
            if(obj.ContainsKey("Type")
               && obj["Type"] == "Recency Weighted Accuracy"
               && obj.ContainsKey("StartingRatio"))
            {
                double startingRatio = obj["StartingRatio"];
                obj.Remove("StartingRatio");
                
                obj.Add("InitialRatio", startingRatio);
                obj.Add("ProgressionRatio", startingRatio);
            }
            
            
            foreach (var (key, val) in obj)
            {
                if(val.IsJsonObject)
                {
                    UpdateObjectIfRWA(val.AsJsonObject);
                }
                else if(val.IsJsonArray)
                {
                    foreach(var arrayElement in val.AsJsonArray)
                    {
                        if(arrayElement.IsJsonObject)
                        {
                            UpdateObjectIfRWA(arrayElement.AsJsonObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts one stage, not its children. The three checks below run in sequence, but each
        /// conversion removes "Sequence Algorithm", so at most one applies. A Sequence Algorithm of
        /// any other type is left as it is. For MotTask, the target and non-target counts per block
        /// are derived from the trial count with integer division.
        /// </summary>
        private static void UpdateObjectIfMotOrUfov(JsonObject obj)
        {
            if(obj["Type"] == "MotTask" || obj["Type"] == "UfovTask")
            {
                Debug.Log($"Updating task {obj["Type"]}");
                JsonValue val;

                if (obj.ContainsKey("Sequence Algorithm"))
                {
                    
                    val = obj["Sequence Algorithm"];
                    // Fixed: the Values string becomes the trial list, with default sequencing.
                    if(val["Type"] == "Fixed")
                    {
                        val = obj["Sequence Algorithm"];
                        val = val["Values"];
                        var trialString = val.AsString;
                        
                        obj.Remove("Sequence Algorithm");
                        
                        obj["Adaptive Difficulty Algorithm"] = new JsonObject()
                        {
                            ["Type"] = "Fixed Trials",
                            ["Trials"] = trialString,
                            ["Sequence Behavior"] = new JsonObject()
                            {
                                ["Type"] = "Default"
                            }
                        };

                        if (obj["Type"] == "MotTask")
                        {
                            // One target per two trials, rounded up. Example: a list of 7 parsed
                            // entries gives (7 + 1) / 2 = 4 targets and 4 non-targets.
                            var motTrials = ParsingUtility.ParseIntList(trialString);
                            var targets = (motTrials.Count + 1) / 2;
                            obj.Add("TargetsPerBlock", (double) targets);
                            obj.Add("NonTargetsPerBlock", (double) targets);
                        }
                    }
                }

                if (obj.ContainsKey("Sequence Algorithm"))
                {
                    val = obj["Sequence Algorithm"];
                    // Weighted Shuffle: Values, ValueCopies and NumShuffleBlocks carry over, the
                    // last two into the new Sequence Behavior object.
                    if(val["Type"] == "Weighted Shuffle")
                    {
                        val = obj["Sequence Algorithm"];
                        val = val["Values"];
                        var weightedShuffleTrialString = val.AsString;
                        val = obj["Sequence Algorithm"];
                        val = val["ValueCopies"];
                        var weightedShuffleTrialCopiesString = val.AsString;
                        val = obj["Sequence Algorithm"];
                        val = val["NumShuffleBlocks"];
                        var weightedShuffleBlocks = val.AsInteger;
                        
                        obj.Remove("Sequence Algorithm");
                        
                        obj["Adaptive Difficulty Algorithm"] = new JsonObject()
                        {
                            ["Type"] = "Fixed Trials",
                            ["Trials"] = weightedShuffleTrialString,
                            ["Sequence Behavior"] = new JsonObject()
                            {
                                ["Type"] = "Weighted Shuffle",
                                ["ValueCopies"] = weightedShuffleTrialCopiesString,
                                ["NumShuffleBlocks"] = (double) weightedShuffleBlocks
                            }
                        };

                        if (obj["Type"] == "MotTask")
                        {
                            // Trials per shuffle block are the sum of the copy counts divided by
                            // the block count. Example: copies summing to 10 with 2 blocks give 5
                            // trials per block and (5 + 1) / 2 = 3 targets.
                            var motTrialValues = ParsingUtility.ParseIntList(weightedShuffleTrialCopiesString);
                            var motTrialSum = motTrialValues.Sum();
                            var trialsDuringEachShuffle = motTrialSum / weightedShuffleBlocks;
                            var targets = (trialsDuringEachShuffle + 1) / 2;
                            obj.Add("TargetsPerBlock", (double) targets);
                            obj.Add("NonTargetsPerBlock", (double) targets);
                        }
                    }
                }


                if (obj.ContainsKey("Sequence Algorithm"))
                {
                    val = obj["Sequence Algorithm"];
                    // Shuffled: ValueCopies is read here as a single integer, whereas the Weighted
                    // Shuffle branch reads it as a list string.
                    if(val["Type"] == "Shuffled")
                    {
                        val = obj["Sequence Algorithm"];
                        val = val["Values"];
                        var trialString = val.AsString;
                        val = obj["Sequence Algorithm"];
                        val = val["ValueCopies"];
                        var trialCopy = val.AsInteger;
                        val = obj["Sequence Algorithm"];
                        val = val["NumShuffleBlocks"];
                        var numShuffles = val.AsInteger;
                        
                        obj.Remove("Sequence Algorithm");
                        
                        obj["Adaptive Difficulty Algorithm"] = new JsonObject()
                        {
                            ["Type"] = "Fixed Trials",
                            ["Trials"] = trialString,
                            ["Sequence Behavior"] = new JsonObject()
                            {
                                ["Type"] = "Shuffled",
                                ["ValueCopies"] = trialCopy,
                                ["NumShuffleBlocks"] = numShuffles
                            }
                        };

                        if (obj["Type"] == "MotTask")
                        {
                            var motTrials = ParsingUtility.ParseIntList(trialString);
                            // Evaluated left to right in integers. Example: 4 values with 3 copies
                            // over 2 shuffles give 4 * 3 / 2 = 6 trials, then (6 + 1) / 2 = 3
                            // targets.
                            var targets = (motTrials.Count * trialCopy / numShuffles + 1) / 2;
                            obj.Add("TargetsPerBlock", (double) targets);
                            obj.Add("NonTargetsPerBlock", (double) targets);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the UfovTask fixation and mask timing fields with value-source objects and adds
        /// a presentation duration driven by the algorithm. Missing fields fall back to 200 and
        /// 1000 ms for fixation and 320 ms for the mask. Equal fixation bounds become a Fixed
        /// value; otherwise a Roving source spans them. Example: with neither fixation field
        /// present, 200 and 1000 differ, so a Linear Range Rove from 200 to 1000 is written.
        /// </summary>
        private static void UpdateUfovValueSources(JsonObject obj)
        {
            if (obj["Type"] == "UfovTask")
            {
                int fixMin = obj.ContainsKey("MinFixationDurationMs") ? obj["MinFixationDurationMs"].AsInteger : 200;
                int fixMax = obj.ContainsKey("MaxFixationDurationMs") ? obj["MaxFixationDurationMs"].AsInteger : 1000;
                
                obj.Remove("MinFixationDurationMs");
                obj.Remove("MaxFixationDurationMs");

                if (fixMin == fixMax)
                {
                    obj["Fixation Duration"] = new JsonObject()
                    {
                        ["Type"] = "Fixed",
                        ["Value"] = (double)fixMin
                    };

                }
                else
                {
                    obj["Fixation Duration"] = new JsonObject()
                    {
                        ["Type"] = "Roving",
                        ["LowerBound"] = (double)fixMin,
                        ["UpperBound"] = (double)fixMax,
                        ["Roving Behavior"] = new JsonObject()
                        {
                            ["Type"] = "Linear Range Rove",
                            ["LowerBound"] = (double) fixMin,
                            ["UpperBound"] = (double) fixMax
                        }
                    };
                }

                int maskMs = obj.ContainsKey("MaskDurationMs") ? obj["MaskDurationMs"].AsInteger : 320;
                obj.Remove("MaskDurationMs");

                obj["Mask Duration"] = new JsonObject()
                {
                    ["Type"] = "Fixed",
                    ["Value"] = (double) maskMs
                };

                // Presentation duration is set the same way for every UfovTask: a linear
                // difficulty translation with base 0 and step 1, limited to 0 through 100000.
                obj["Presentation Duration"] = new JsonObject()
                {
                    ["Type"] = "Algorithm",
                    ["Difficulty Translation"] = new JsonObject()
                    {
                        ["Type"] = "Linear",
                        ["BaseValue"] = 0.0,
                        ["StepSize"] = 1.0,
                        ["Min"] = 0.0,
                        ["Max"] = 100000.0
                    }
                };
            }
        }

        #endregion Migrations

        /// <summary>
        /// Appends .json to the name, then sanitizes it, replacing unsuitable characters with
        /// spaces and passing "Battery.json" as the default name.
        /// </summary>
        public static string GetSanitizedBatteryFilename(string batteryName)
        {
            return FilePath.SanitizeForFilename($"{batteryName}.json", replacement: ' ', defaultName: "Battery.json");
        }

        /// <summary>
        /// Extension used by loading and saving to derive a battery's path from its folder and
        /// name, so renaming a battery changes where it is expected to live.
        /// </summary>
        private static string GetDesiredFilePath(this BatteryInfo battery)
        {
            return DataManagement.PathForDataFile(GetBatteryDir(battery.batteryFolder), GetSanitizedBatteryFilename(battery.Name));
        }

        /// <summary>
        /// Checks the current dictionary only, so in user mode it reports false for standard and
        /// custom names.
        /// </summary>
        public static bool HasBattery(string batteryName)
        {
            return CurrentBatteries.ContainsKey(batteryName);
        }

        /// <summary>
        /// Not an iterator itself, so an unknown name throws as soon as this is called; the
        /// sequence it returns is the lazy one below.
        /// </summary>
        public static IEnumerable<string> GetSubBatteries(string batteryName)
        {
            
            if(!CurrentBatteries.TryGetValue(batteryName, out BatteryInfo batteryInfo))
            {
                throw new Exception($"Battery not found: {batteryName}");
            }

            return GetSubBatteries(batteryInfo);
        }

        /// <summary>
        /// Lazily yields, in stage order, the referenced battery name of each sub-battery,
        /// conditional, hub or progression stage. Duplicates are kept and other stage types are
        /// skipped. Names are not checked against the dictionaries here.
        /// </summary>
        public static IEnumerable<string> GetSubBatteries(BatteryInfo batteryInfo)
        {
            foreach(var stage in batteryInfo.Stages)
            {
                if(stage is SubBatteryStageInfo subBatteryStage)
                {
                    yield return subBatteryStage.BatteryName;
                }
                else if (stage is ConditionalSubBatteryStageInfo conditionalSubBatteryStage)
                {
                    yield return conditionalSubBatteryStage.BatteryName;
                }
                else if (stage is HubBatteryStageInfo hubBatteryStage)
                {
                    yield return hubBatteryStage.BatteryName;
                }
                else if (stage is ProgressionSubBatteryStageInfo progressionSubBatteryStage)
                {
                    yield return progressionSubBatteryStage.BatteryName;
                }
            }
        }

        /// <summary>
        /// Because this method uses yield, the not-found exception is raised only when enumeration
        /// starts, not at the call. It yields the assessment name of each shared assessment stage,
        /// in order.
        /// </summary>
        public static IEnumerable<string> GetSharedAssessments(string batteryName)
        {
            var availableBatteries = CurrentBatteries;
            if(!availableBatteries.ContainsKey(batteryName))
            {
                throw new Exception($"Battery not found: {batteryName}");
            }
            
            var battery = availableBatteries[batteryName];
            foreach(var stage in battery.Stages)
            {
                if (stage is SharedAssessmentStageInfo assessmentStage)
                {
                    yield return assessmentStage.AssessmentName;
                }
            }
        }

        /// <summary>
        /// Performs a breadth-first search to return all batteries referenced directly or indirectly by <paramref name="initialBatteries"/>
        /// </summary>
        /// <returns>A breadth-first list of all batteries found.</returns>
        public static List<string> GetAllBatteriesRecursive(IEnumerable<string> initialBatteries)
        {
            // The set both collects results and stops revisits, so cycles and repeated references
            // do not loop forever. Example: A references B and C, and B references A; A, B and C
            // are each expanded once and the second A is dropped. Any unknown name throws,
            // including one reached only indirectly.
            var returnList = new HashSet<string>();
            var searchQueue = new Queue<string>();
            foreach(var initialBattery in initialBatteries)
            {
                searchQueue.Enqueue(initialBattery);
            }

            while(searchQueue.Count > 0)
            {
                var current = searchQueue.Dequeue();
                if(returnList.Add(current))
                {
                    if (!HasBattery(current))
                    {
                        throw new Exception($"Missing battery: {current}");
                    }
                    foreach (var batteryName in GetSubBatteries(current))
                    {
                        searchQueue.Enqueue(batteryName);
                    }
                }
            }

            return returnList.ToList();
        }

        #region Downloadables
        #region Dependencies
        // These only directly return known values, but we proxy through this function to prepare
        // for a time when we might be able to specify dependencies in battery files
        private static void GetBatteryDependencies(BatteryInfo battery, ICollection<ModuleType> moduleTypes)
        {
            // Each stage adds the module types it needs to the caller's collection; with the
            // HashSet that the collector passes, duplicates collapse.
            foreach(var stage in battery.Stages)
            {
                stage.PopulateModuleTypes(moduleTypes);
            }
        }

        /// <summary>
        /// Gathers downloadables from every stage, including its nested property groups.
        /// </summary>
        private static void GetBatteryDownloadables(BatteryInfo battery, ICollection<Downloadable.IDownloadable> downloadables)
        {
            foreach (var stage in battery.Stages)
            {
                GetPropertyGroupDownloadables(stage, downloadables);
            }
        }

        /// <summary>
        /// Uses reflection over the group's public properties. It adds each non-null value whose
        /// declared type is IDownloadable or derives from it, then recurses into every child
        /// property group. A property declared with a broader type, such as object, is not
        /// inspected even if it holds a downloadable.
        /// </summary>
        private static void GetPropertyGroupDownloadables(IPropertyGroup propertyGroup, ICollection<Downloadable.IDownloadable> downloadables)
        {
            foreach (var property in propertyGroup.GetType().GetProperties())
            {
                if (typeof(Downloadable.IDownloadable).IsAssignableFrom(property.PropertyType))
                {
                    var downloadable = (Downloadable.IDownloadable)property.GetValue(propertyGroup);
                    if (downloadable != null)
                    {
                        downloadables.Add(downloadable);
                    }
                }
            }

            foreach (var subPropertyGroup in propertyGroup.GetAllPropertyGroups())
            {
                GetPropertyGroupDownloadables(subPropertyGroup, downloadables);
            }
        }

        /// <summary>
        /// Populates the out parameters with downloadables and dependencies required to run by the batteries with the specified list of battery names
        /// </summary>
        /// <remarks>These lists are deduplicated, but the entries are not sorted in a predictable order.</remarks>
        public static void GetAllBatteryDownloadablesRecursive(BatteryInfo initialBatteryInfo, IEnumerable<string> initialBatteries, out List<Downloadable.IDownloadable> globalDownloadables, out List<Downloadable.IDownloadable> localDownloadables)
        {
            // Module types go in a set, so each module's downloadables are requested once.
            // Battery-level downloadables go in a list in the order found.
            var moduleTypes = new HashSet<ModuleType>();
            var batteryDownloadables = new List<Downloadable.IDownloadable>();
            IEnumerable<string> initialBatteryInfoSubBatteryNames;
            // The initial BatteryInfo is processed directly, so it need not be stored in a
            // dictionary. Only its sub-battery names join the recursive search, and it is visited
            // again only if some battery references it by name.
            if(initialBatteryInfo == null)
            {
                initialBatteryInfoSubBatteryNames = new List<string>();
            }
            else
            {
                GetBatteryDependencies(initialBatteryInfo, moduleTypes);
                GetBatteryDownloadables(initialBatteryInfo, batteryDownloadables);
                initialBatteryInfoSubBatteryNames = GetSubBatteries(initialBatteryInfo).ToList();
            }
            // Null inputs are treated as empty, so either starting point may be omitted; with both
            // omitted, both output lists come back empty.
            if(initialBatteries == null)
            {
                initialBatteries = new List<string>();
            }
            foreach (var batteryName in GetAllBatteriesRecursive(initialBatteries.Concat(initialBatteryInfoSubBatteryNames)))
            {
                // Lookups use the current dictionary, so in user mode every referenced battery
                // must be a user battery.
                if(!CurrentBatteries.TryGetValue(batteryName, out BatteryInfo batteryInfo))
                {
                    throw new Exception($"Battery not found: {batteryName}");
                }

                GetBatteryDependencies(batteryInfo, moduleTypes);
                GetBatteryDownloadables(batteryInfo, batteryDownloadables);
            }

            // Each module type is expanded through ModulesInitializer into its downloadables.
            var items = moduleTypes.SelectMany(ModulesInitializer.Instance.GetModuleDownloadables).ToList();

            // Both outputs keep only non-null entries with a non-blank DownloadURL. Global ones
            // come from modules, local ones from battery stage properties.
            globalDownloadables = new List<Downloadable.IDownloadable>(items.Where(x => x != null && !string.IsNullOrWhiteSpace(x.DownloadURL)));
            localDownloadables = new List<Downloadable.IDownloadable>(batteryDownloadables.Where(x => x != null && !string.IsNullOrWhiteSpace(x.DownloadURL)));
        }

        /// <summary>
        /// Overload that starts from an in-memory battery and the batteries it references.
        /// </summary>
        public static void GetAllBatteryDownloadablesRecursive(BatteryInfo batteryInfo, out List<Downloadable.IDownloadable> globalDownloadables, out List<Downloadable.IDownloadable> localDownloadables)
        {
            GetAllBatteryDownloadablesRecursive(batteryInfo, null, out globalDownloadables, out localDownloadables);
        }

        /// <summary>
        /// Overload that starts from stored battery names.
        /// </summary>
        public static void GetAllBatteryDownloadablesRecursive(IEnumerable<string> initialBatteries, out List<Downloadable.IDownloadable> globalDownloadables, out List<Downloadable.IDownloadable> localDownloadables)
        {
            GetAllBatteryDownloadablesRecursive(null, initialBatteries, out globalDownloadables, out localDownloadables);
        }
        #endregion
        #endregion

        #region Server Interactions

        /// <summary>
        /// Chooses where a downloaded battery is written: the user folder in user mode, otherwise
        /// the standard folder, with the name used as the file name unchanged. The base directory
        /// gets a trailing separator so that a sibling folder whose name merely starts the same way
        /// fails the prefix check. An empty name, or one resolving outside the folder such as
        /// "../x.json", is logged and yields null.
        /// </summary>
        private static string GetDownloadFilePath(string batteryName)
        {
            var dir = IsUserMode ? UserBatteryDir : STANDARD_BATTERY_DIR;
            var filePath = DataManagement.PathForDataFile(dir, batteryName);
            var baseDir = Path.GetFullPath(DataManagement.PathForDataDirectory(dir, false))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (string.IsNullOrEmpty(batteryName) || !Path.GetFullPath(filePath).StartsWith(baseDir, StringComparison.Ordinal))
            {
                Debug.LogError($"Battery file name outside of battery directory: {batteryName}");
                return null;
            }
            return filePath;
        }

        /// <summary>
        /// Fetches the named batteries from the server and writes each returned JSON compactly into
        /// the download folder, replacing any file already there. Names rejected by
        /// GetDownloadFilePath are skipped with only a log entry. An exception while writing stops
        /// the loop, reports code 400 to errorCallback and skips the success callback; files
        /// already written stay on disk. Server-side failures go to errorCallback directly.
        /// </summary>
        public static void DownloadBlessedBatteries(IEnumerable<string> batteryNames, Action successCallback, Action<int, string> errorCallback)
        {
            AWSServer.GetBlessedBatteries(batteryNames, result =>
            {
                try
                {
                    foreach (var (batteryName, batteryJson) in result)
                    {
                        var filePath = GetDownloadFilePath(batteryName);
                        if (filePath == null)
                        {
                            continue;
                        }
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                        // Nothing here updates the in-memory dictionaries, and the loaders only
                        // pick up files whose names end in .json.
                        File.WriteAllText(filePath, batteryJson.ToString(prettyPrint: false));
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("Failure handling GetResources Response: " + ex.Message);
                    errorCallback?.Invoke(400, ex.Message);
                    return;
                }
                successCallback?.Invoke();
            }, errorCallback);
        }

        /// <summary>
        /// Same write-out as DownloadBlessedBatteries, but requests battery resources for a server
        /// code; failures while handling the response report code 400 to onFailure.
        /// </summary>
        public static void DownloadBatteries(IEnumerable<string> batteries, string serverCode, Action onSuccess, Action<int, string> onFailure)
        {
            AWSServer.GetResources("PART", "Battery", batteries, serverCode, result =>
            {
                try
                {
                    foreach (var (batteryName, batteryJson) in result)
                    {
                        var filePath = GetDownloadFilePath(batteryName);
                        if (filePath == null)
                        {
                            continue;
                        }
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                        File.WriteAllText(filePath, batteryJson.ToString(prettyPrint: false));
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError("Failure handling GetResources Response: " + ex.Message);
                    onFailure?.Invoke(400, ex.Message);
                    return;
                }
                onSuccess?.Invoke();
            }, onFailure);
        }

        /// <summary>
        /// Fetches protocol data for a server code and passes the SessionElements array of the
        /// first returned entry to onSuccess; nothing is written to disk. Any exception while
        /// extracting it is logged and reported to onFailure with code 200.
        /// </summary>
        public static void DownloadServerCodeProtocol(IEnumerable<string> batteries, string serverCode, Action<LightJson.JsonArray> onSuccess, Action<int, string> onFailure)
        {
            LightJson.JsonArray downloadedServerCodeProtocolSessionElements;
            AWSServer.GetResources("PART", "Protocols", batteries, serverCode, result =>
            {
                try
                {
                    downloadedServerCodeProtocolSessionElements = result.FirstOrDefault().Item2["SessionElements"].AsJsonArray;
                }
                catch (Exception ex)
                {
                    Debug.LogError("Failure handling GetResources Response: " + ex.Message);
                    onFailure?.Invoke(200, ex.Message);// returned if failure occured in JSON deserialization
                    return;
                }
                onSuccess?.Invoke(downloadedServerCodeProtocolSessionElements);
            }, onFailure);
        }

        #endregion
    }
}
