/*
 * Response output for an audio recording, with a clip name and file path, that serializes its
 * timing and file name as JSON.
 */
using UnityEngine;

using TaskPattern;
using TPMediaPlayer;
using LightJson;

namespace JALVOTIA.Core {
	public class RecordedAudioInfo : GeneralTaskResponseOutput {
		public string clipName;
		public string filePath;
		
		public JsonObject Serialized {
			get {
				// RecordingLength is end minus start in epoch values, for example 12.5 - 10 = 2.5;
				// filePath is not written out.
				var serialized = new JsonObject {
					["RecordingStart"] = startTimeEpoch,
					["RecordingEnd"] = endTimeEpoch,
					["RecordingLength"] = endTimeEpoch - startTimeEpoch,
					["RecordingFilename"] = clipName
				};
				
				return serialized;
			}
		}
	}
}
