/*
 * Keeps per-session progress for a progression scheme and moves it to and from PlayerData as JSON.
 * Each saved entry holds a session id and a count of completed steps. That count is also the index
 * of the next step to run. LoadFromPlayerData creates the entry list, so it has to run before any
 * other member that reads the list. The query methods then compare each count with the step list
 * of the matching session in the scheme.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Users;
using LightJson;
using UnityEngine;

namespace ADHD.Progression
{
	public class ProgressionSavedState : IReadOnlyProgressionSavedState
	{
		private class SessionSaveState
		{
			public readonly string id;
			/// <summary>
			/// Number of steps finished, which is also the index of the next step. A fresh entry
			/// starts at 0.
			/// </summary>
			public int step;


			public SessionSaveState(string id)
			{
				this.id = id;
				this.step = 0;
			}


			public SessionSaveState(JsonValue jsonValue)
			{
				var jsonObject = jsonValue.AsJsonObjectOrThrow();
				this.id = jsonObject.GetStringOrThrow("id");
				// A missing step field reads as 0, while a missing id throws.
				this.step = jsonObject.Get("step", 0).AsInteger;
			}


			public JsonValue SerializeToJson()
			{
				var jsonObject = new JsonObject();

				jsonObject.Add("id", id);
				jsonObject.Add("step", step);

				return jsonObject;
			}
		}


		private ProgressionScheme progressionScheme;
		private List<SessionSaveState> sessions;


		public ProgressionSavedState(ProgressionScheme progressionScheme)
		{
			this.progressionScheme = progressionScheme;
		}


		// 👇 Save/Load Progression to Playerdata

		public void SaveToPlayerData(string saveKey)
		{
			PlayerData.SetJsonValue(saveKey, this.SerializeToJson());
			PlayerData.Save();
		}


		public JsonValue SerializeToJson()
		{
			var jsonObject = new JsonObject();

			jsonObject.Add("sessions", new JsonArray(this.sessions.Select(x => x.SerializeToJson())));

			return jsonObject;
		}


		public void LoadFromPlayerData(string saveKey)
		{
			// When nothing is stored under the key, the empty-object default has no "sessions"
			// key, so the else branch gives an empty list.
			var jsonObject = PlayerData.GetJsonValue(saveKey, new JsonObject()).AsJsonObject;

			if (jsonObject.ContainsKey("sessions"))
			{
				this.sessions = jsonObject
					.GetJsonArrayOrThrow("sessions")
					.Select(x => new SessionSaveState(x))
					.ToList();
			}
			else
			{
				this.sessions = new List<SessionSaveState>();
			}
		}


		// 👇 Controlling progression

		public void ClearProgressForSession(string sessionId)
		{
			int index = this.sessions.FindIndex(x => x.id == sessionId);

			if (index >= 0)
			{
				this.sessions.RemoveAt(index);
			}
		}


		public void Clear()
		{
			this.sessions.Clear();
		}


		public void SetStepCompleted(string sessionId, int stepIndex)
		{
			var session = this.progressionScheme.sessions.FirstOrDefault(x => x.id == sessionId);
			var saveState = this.sessions.FirstOrDefault(x => x.id == sessionId);

			// Ids that are not in the scheme are ignored, so no saved entry is created for them.
			if (session == null)
			{
				return;
			}

			if (saveState == null)
			{
				saveState = new SessionSaveState(sessionId);
				this.sessions.Add(saveState);
			}

			// Max keeps progress from moving backwards and lets a later index mark earlier steps
			// as done. With step 2, completing index 0 leaves 2, and completing index 4 sets it to
			// 5.
			saveState.step = Mathf.Max(saveState.step, stepIndex + 1);
		}


		public bool IsSessionCompleted(string sessionId)
		{
			var session = this.progressionScheme.sessions.FirstOrDefault(x => x.id == sessionId);
			var saveState = this.sessions.FirstOrDefault(x => x.id == sessionId);

			if (session == null || saveState == null)
			{
				return false;
			}

			return saveState.step >= session.steps.Count;
		}


		public bool IsStepCompleted(string sessionId, int stepIndex)
		{
			var session = this.progressionScheme.sessions.FirstOrDefault(x => x.id == sessionId);
			var saveState = this.sessions.FirstOrDefault(x => x.id == sessionId);

			if (session == null || saveState == null)
			{
				return false;
			}

			// With step 3, indices 0 to 2 count as completed and index 3 does not.
			return saveState.step > stepIndex;
		}


		public bool IsAllCompleted()
		{
			foreach (var session in this.progressionScheme.sessions)
			{
				if (!IsSessionCompleted(session.id))
				{
					return false;
				}
			}

			return true;
		}


		public int GetCurrentStepIndexForSession(string sessionId)
		{
			// A session with no saved entry starts at step 0.
			return this.sessions.FirstOrDefault(x => x.id == sessionId)?.step ?? 0;
		}


		public ProgressionScheme.Step GetCurrentStepForSession(string sessionId)
		{
			return this.progressionScheme.GetStep(sessionId, GetCurrentStepIndexForSession(sessionId));
		}
	}
}
