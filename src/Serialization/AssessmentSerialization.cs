using System;
using System.Collections.Generic;
using System.IO;
using RALNOFEN.IO;
using RALNOFEN.Study;
using RALNOFEN.Web;
using LightJson;
using Stimuli;
using Study;
using UnityEngine;

using static System.Linq.Enumerable;

namespace Serialization
{
	/// <summary>
	/// Provides editing and loading capabilities in a PC/MAC platform 
	/// to work with assessments as JSON archives in the device file structure.
	/// </summary>
	public static class AssessmentSerialization
	{
		private static readonly string STANDARD_ASSESSMENT_DIR = "StandardAssessments";
		private static readonly string CUSTOM_ASSESSMENT_DIR = "Assessments";
		private const int DataFormatVersion = 4;

		// Keywords used in the assessment data file
		private static class Keys
		{
			public const string DataVersion = "Version";
		};

		/// <summary>
		/// Keyed by assessment name, which is unique across standard and custom assessments. A
		/// duplicate name throws while loading.
		/// </summary>
		private static readonly Dictionary<string, AssessmentInfo> assessments = new Dictionary<string, AssessmentInfo>();

		// Shared Assessments
		public static AssessmentInfo GetSharedAssessment(string name) {
			if (!assessments.ContainsKey(name)) {
				return null;
			}
			return assessments[name];
		}

		public static IEnumerable<string> GetSharedAssessmentNames() => assessments.Values.Select(x => x.Name);
		public static bool HasAssessment(string name) => assessments.ContainsKey(name);
		
		public static void DeserializeAll() {
			assessments.Clear();

			// Standard assessments go first, because on the (hopefully-extremely-rare) off chance
			// a custom assessment has the same name as a standard assessment, we don't want them overwritten
			foreach (string path in DataManagement.GetDataFiles(STANDARD_ASSESSMENT_DIR).Where(x => x.EndsWith(".json")))
            {
				DeserializeFile(path, true);
			}
			foreach (string path in DataManagement.GetDataFiles(CUSTOM_ASSESSMENT_DIR).Where(x => x.EndsWith(".json")))
            {
				DeserializeFile(path, false);
			}
		}

		// Auto-updating versions to new data files that are updated, but don't change file names
		private static void DeserializeFile(string filePath, bool standard) {
			FileReader.ReadJsonFile(filePath,
				assessmentData =>
				{
					// Older files are migrated in memory and written back to the same path before
					// any rename, so each file is migrated only once.
					if ((int)assessmentData[Keys.DataVersion] < AssessmentSerialization.DataFormatVersion)
					{
						ApplyAssessmentDataUpdates(assessmentData);
						FileWriter.WriteJson(filePath, () => assessmentData);
					}

					var sharedAssessment = new AssessmentInfo(assessmentData, standard);

					// The later file throws. Because standard files load first, the standard one
					// is kept.
					if (assessments.ContainsKey(sharedAssessment.Name))
					{
						throw new Exception("Assessment named " + sharedAssessment.Name + " already loaded.  Erroring out " + filePath + ".");
					}

					// Jam file paths to match names
					string desiredPath = sharedAssessment.GetDesiredFilePath();
					// Renames only if the target is free. Otherwise the file keeps its current
					// path, which is then stored on the assessment.
					if (filePath != desiredPath && !File.Exists(desiredPath))
					{
						Debug.LogWarning("Assessment Name/Path Mismatch, corrected: " + filePath + " | " + desiredPath);
						File.Move(filePath, desiredPath);
						filePath = desiredPath;
					}

					sharedAssessment.filePath = filePath;
					assessments.Add(sharedAssessment.Name, sharedAssessment);
				});
		}
		
		public static bool DeleteAssessment(string name)
		{
			// Standard assessments are never deleted, and both they and unknown names return
			// false. The entry is removed even if its file is already gone.
			if (assessments.ContainsKey(name) && !assessments[name].Standard)
			{
				AssessmentInfo info = assessments[name];
				assessments.Remove(name);
				if (File.Exists(info.filePath))
				{
					File.Delete(info.filePath);
				}
				return true;
			}
			return false;
		}

		// returns the outcome of the save
		public static SaveDataResult AddSharedAssessment(AssessmentInfo assessment, bool replace = false)
		{

			if (assessments.ContainsKey(assessment.Name))
			{
				AssessmentInfo oldAssessment = assessments[assessment.Name];
				// Duplicate name cases
				if (!replace)
				{
					if (oldAssessment.Standard)
					{
						return SaveDataResult.OverwriteLocked;
					}
					return SaveDataResult.OverwriteQuery;
				}
				if (oldAssessment.Standard)
				{
					// The replacement becomes custom and gets a fresh path in the custom
					// directory, and the standard file is deleted.
					assessment.Standard = false;
					// force a new file name to be used if forcibly overwriting a standard file (standard -> custom)
					assessment.filePath = FilePath.NextAvailableFilePath(assessment.GetDesiredFilePath());

					if (File.Exists(oldAssessment.filePath)) {
						File.Delete(oldAssessment.filePath);
					}
				}
				// if this is a legit overwrite, let it be. this also covers custom -> standard, as the custom file will be overwritten.
				else
				{
					// Reusing the old path overwrites the existing file in place rather than
					// leaving a second copy.
					assessment.filePath = oldAssessment.filePath;
				}
				assessments[assessment.Name] = assessment;
				WriteAssessment(assessment);
				return SaveDataResult.Overwritten;
			}

			// That path needs to be the path for the file.
			assessment.filePath = FilePath.NextAvailableFilePath(assessment.GetDesiredFilePath());

			assessments.Add(assessment.Name, assessment);
			WriteAssessment(assessment);
			return SaveDataResult.SavedNew;
		}

		public static bool HasUnsavedChanges(AssessmentInfo info)
		{
			// Sure, this is not great on a computational level
			// but it does get the job done for the mvp
			if (!assessments.ContainsKey(info.Name))
			{
				return true;
			}
			string unsavedData = info.Serialize().ToString(false), savedData = assessments[info.Name].Serialize().ToString(false);
			return unsavedData != savedData;
		}
		
		// Write Assessment to File as Preset Directory
		private static void WriteAssessment(AssessmentInfo assessment) => FileWriter.WriteJson(assessment.filePath, () =>
			{
				var data = assessment.Serialize();
				// The version is stamped only on write, so HasUnsavedChanges compares serialized
				// data without it.
				data.Add(Keys.DataVersion, DataFormatVersion);
				return data;
			});
		
		#region Loading Update Handling
		
		/// <summary>
		/// When an assessment is loaded, we check if it has an older data version.
		/// If it does, we apply any changes necessary, to bring it to the latest data version. 
		/// 
		/// To add future updates, add an extra "if" statement, and make a new update method (such as UpdateAssessmentToVer3)
		/// </summary>
		/// <param name="assessmentData"></param>
		private static void ApplyAssessmentDataUpdates(JsonObject assessmentData)
		{
			// Each step stamps its version so the next check continues the chain. For example, a
			// version 2 file runs only the Ver3 and Ver4 updates. The last step must equal
			// DataFormatVersion.
			if ((int)assessmentData[Keys.DataVersion] < 2)
			{
				UpdateAssessmentToVer2(assessmentData);
				assessmentData[Keys.DataVersion] = 2;
			}
			if ((int)assessmentData[Keys.DataVersion] < 3)
			{
				UpdateAssessmentToVer3(assessmentData);
				assessmentData[Keys.DataVersion] = 3;
			}
			if ((int)assessmentData[Keys.DataVersion] < 4)
			{
				UpdateAssessmentToVer4(assessmentData);
				assessmentData[Keys.DataVersion] = 4;
			}
		}

		/// <summary>
		/// Changes the Algorithm slot from a string to an int, and combines the old Algorithm dial and Templates dial into a single Templates dial.
		/// </summary>
		/// <param name="assessment"></param>
		public static void UpdateAssessmentToVer2(JsonObject assessment)
		{
			JsonObject oldAlgorithm = (JsonObject)assessment["Algorithm"];
			JsonArray templates = (JsonArray)oldAlgorithm["Templates"];
			oldAlgorithm.Remove("Templates");

			foreach(JsonValue t in templates)
            {
				JsonObject template = (JsonObject)t;
				template["Controller"] = "Algorithm";
				// "Dimension_2", "Dimension_3" and "Dimension_4" map to slots 1, 2 and 3. Any
				// other string maps to slot 0.
				string slotString = (string)template["AlgorithmSlot"];
				template.Remove("AlgorithmSlot");
				int newSlot;
				switch (slotString)
				{
					case "Dimension_2": newSlot = 1; break;
					case "Dimension_3": newSlot = 2; break;
					case "Dimension_4": newSlot = 3; break;
					default: newSlot = 0; break;
				}
				template["ControllerParameter"] = newSlot;
			}

			// Templates move from inside Algorithm to the top level of the assessment.
			assessment.Add("Templates", templates);
		}

		/// <summary>
		/// Changes the Algorithm dial into a sub-dial of the Task Configuration dial
		/// </summary>
		/// <param name="assessment"></param>
		public static void UpdateAssessmentToVer3(JsonObject assessment)
        {
			JsonObject algorithm = (JsonObject)assessment["Algorithm"];

			assessment.Remove("Algorithm");

			JsonObject taskConfig = (JsonObject)assessment["Task Configuration"];

			// The algorithm dial is now split into the subdial and the "underlying algorithm."
			// If the Fixed Collection was being used, then its children were ignored, making its "UnderlyingAlgorithm" type correct. We need to change it instead to Fixed Collection.
			if(taskConfig["Type"] == "Dial") {
				algorithm["Type"] = "Fixed Collection";
			}

			taskConfig.Add("Algorithm", algorithm);

			var templates = (JsonArray)assessment["Templates"];
			foreach (JsonValue t in templates)
			{
				JsonObject template = (JsonObject)t;
				if(template["Controller"] == "Algorithm")
                {
					// The controller name follows the new location of Algorithm under Task
					// Configuration.
					template["Controller"] = "Task Configuration.Algorithm";
				}
			}
		}
		
		// Use a new tagging system for the Four Interval cartoon and sterile versions.
		public static void UpdateAssessmentToVer4(JsonObject assessment)
		{
			var taskConfig = (JsonObject)assessment["Task Configuration"];
			if(taskConfig["Type"] == "Four Interval")
            {
				var cartoonVersion = taskConfig["CartoonVersion"].AsBoolean;
				taskConfig.Remove("CartoonVersion");

				// Only Four Interval configurations change. CartoonVersion true becomes "Cartoon"
				// and false becomes "Sterile".
				taskConfig.Add("Style", cartoonVersion ? "Cartoon" : "Sterile");
			}
        }

		#endregion
		
		// File name from assessment name
		public static string GetSanitizedAssessmentFilename(string assessmentName) {
			return FilePath.SanitizeForFilename($"{assessmentName}.json", ' ', "Assessment.json");
		}

		private static string GetDesiredFilePath(this AssessmentInfo assessment) {
			return DataManagement.PathForDataFile(assessment.Standard ? STANDARD_ASSESSMENT_DIR : CUSTOM_ASSESSMENT_DIR, GetSanitizedAssessmentFilename(assessment.Name), true);
		}
		
		public static void DownloadAssessments(IEnumerable<string> assessments, System.Action successCallback,
			Action<int, string> errorCallback
		)
		{
			// Downloaded files are written only to the standard directory. The in-memory set is
			// unchanged until DeserializeAll runs again.
			AWSServer.GetResources("PART", "Assessment", assessments, RALNOFENScience.ServerCode,
				result =>
				{
					try
					{
						foreach ((string fileName, JsonObject fileContents) in result)
						{
							// A name such as "../x.json" would land outside the standard
							// directory, so it is skipped.
							if (!IsPlainFileName(fileName))
							{
								Debug.LogError("Skipping downloaded assessment with invalid file name: " + fileName);
								continue;
							}

							string filePath = DataManagement.PathForDataFile(STANDARD_ASSESSMENT_DIR, fileName,
								true);
							if (File.Exists(filePath)) File.Delete(filePath);

							File.WriteAllText(filePath, fileContents.ToString(false));
						}

					}
					catch (Exception e)
					{
						Debug.LogError("Failure handling GetResources Response: " + e.Message);
						// Code 200 marks a failure while handling a response the server did
						// deliver.
						errorCallback?.Invoke(200, e.Message);
						return;
					}

					successCallback?.Invoke();
				},
				errorCallback
			);
		}

		// A file name with no directory parts, so it stays inside its data directory
		private static bool IsPlainFileName(string fileName)
		{
			if (string.IsNullOrWhiteSpace(fileName) || fileName == "." || fileName == "..")
			{
				return false;
			}
			if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ||
				fileName.IndexOf('/') >= 0 || fileName.IndexOf('\\') >= 0)
			{
				return false;
			}
			return Path.GetFileName(fileName) == fileName && !Path.IsPathRooted(fileName);
		}
	}
}
