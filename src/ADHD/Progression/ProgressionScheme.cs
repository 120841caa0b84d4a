/*
 * Parses a progression definition from JSON: a version, an ordered list of sessions that name
 * their steps by id, and a shared list of step definitions. Steps are indexed by id in a
 * dictionary so that each session's id list can be resolved to definitions. Each step also records
 * its position in the steps array.
 */
using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace ADHD.Progression
{
	public class ProgressionScheme
	{
		public readonly int version;
		public readonly List<Session> sessions;
		public readonly List<Step> steps;
		private readonly Dictionary<string, Step> stepLookup;


		public ProgressionScheme(JsonValue jsonValue)
		{
			var jsonObject = jsonValue.AsJsonObjectOrThrow();

			this.version = jsonObject.GetIntOrThrow("version");

			this.sessions = jsonObject.GetJsonArrayOrThrow("sessions")
			                          .Select(x => new Session(x))
			                          .ToList();

			this.steps =
				jsonObject
					.GetJsonArrayOrThrow("steps")
					.Select((x, i) => new Step(x, i))
					.ToList();
			// ToDictionary throws on duplicate ids, including two steps that both omit id and so
			// default to an empty string.
			this.stepLookup = this.steps.ToDictionary(x => x.id);
		}


		public Session GetSession(string sessionId)
		{
			return this.sessions.FirstOrDefault(x => x.id == sessionId);
		}


		public int GetNumStepsInSession(string sessionId)
		{
			var session = this.GetSession(sessionId);

			return session?.steps.Count ?? 0;
		}


		public int GetTotalNumExpectedRunsInSession(string sessionId)
		{
			var session = this.GetSession(sessionId);

			if (session == null)
			{
				return 0;
			}
			else
			{
				int total = 0;

				// Unknown step ids are skipped and repeated ids are counted each time. With A at 3
				// runs and B at 2, a session listing A, B, A totals 8.
				foreach (var stepId in session.steps)
				{
					if (this.stepLookup.TryGetValue(stepId, out var step))
					{
						total += step.expectedNumberOfRuns;
					}
				}

				return total;
			}
		}


		public Step GetStep(string sessionId, int index)
		{
			var session = this.GetSession(sessionId);
			// The index is a position within this session's own step list, not within the
			// scheme-wide steps array.
			var stepId = session?.steps[index];
			return stepLookup.GetValueOrDefault(stepId);
		}


		public Step GetStepById(string stepId)
		{
			return this.stepLookup.GetValueOrDefault(stepId);
		}


		public class Session
		{
			public readonly string id;
			public readonly List<string> steps;


			public Session(JsonValue jsonValue)
			{
				var jsonObject = jsonValue.AsJsonObjectOrThrow();
				this.id = jsonObject.Get("id", "")
				                    .AsString;
				this.steps = jsonObject
				             .GetJsonArrayOrThrow("steps")
				             .Select(x => x.AsString)
				             .ToList();
			}
		}


		public class Step
		{
			public readonly string id;
			public readonly string presentationId;
			public readonly int expectedNumberOfRuns;
			public readonly string subbatteryStageName;
			public readonly int subbatteryStageIndex;


			public Step(JsonValue jsonValue, int index)
			{
				var jsonObject = jsonValue.AsJsonObjectOrThrow();
				this.id = jsonObject.Get("id", "")
				                    .AsString;
				this.presentationId = jsonObject.Get("presentationId", "")
				                                .AsString;
				// Stage name and run count are required, while id and presentationId fall back to
				// empty strings.
				this.subbatteryStageName = jsonObject.GetStringOrThrow("subbatteryStageName");
				this.expectedNumberOfRuns = jsonObject.GetIntOrThrow("expectedNumberOfRuns");
				// Position in the JSON steps array, independent of the order any session lists its
				// steps in.
				this.subbatteryStageIndex = index;
			}
		}
	}
}
