/*
 * Provides four time limits an adaptive algorithm can be given: none, a minimum, a maximum, or
 * both. Each timed variant records Epoch.Time in Initialize and compares the elapsed difference
 * with its settings. The settings are entered in seconds and multiplied by 1000 before the
 * comparison. Saved state holds the elapsed duration rather than the start time, so a restored run
 * resumes counting from where it stopped.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Utility;
using LightJson;

namespace Algorithm.AlgorithmTimeConstraints
{
	#region AlgorithmMaxTimeConstraint

	[PropertyChoiceTitle("Maximum Time", "")]
	[DoubleFieldDisplay("MaximumTime", "Maximum Time", 600, unit:"s")]
	public class AlgorithmMaxTimeConstraint : AlgorithmTimeConstraintBase
	{
		private double startTime;

		[DisplayInputField("MaximumTime")]
		public double MaximumTime { get; set; }

		/// <summary>
		/// With no minimum, ending is allowed at any moment.
		/// </summary>
		public override bool CanEnd => true;
		/// <summary>
		/// Example: MaximumTime 600 forces the end once the elapsed Epoch.Time difference reaches
		/// 600000.
		/// </summary>
		public override bool MustEnd => Epoch.Time - startTime >= MaximumTime * 1000d;

		public override void Initialize()
		{
			startTime = Epoch.Time;
		}

		/// <summary>
		/// Stores the elapsed time rather than the start, so the value still means something when
		/// it is loaded later.
		/// </summary>
		public override JsonValue SerializeState()
		{
			return new JsonObject
			{
				["type"]        = nameof(AlgorithmMaxTimeConstraint),
				["version"]     = 1,
				["duration"]    = Epoch.Time - startTime,
			};
		}

		public override void DeserializeState(JsonValue json)
		{
			JsonObject obj = json.AsJsonObject;
			if (obj == null)
			{
				throw new System.Exception("Expected JsonObject");
			}

			if (obj["type"] != nameof(AlgorithmMaxTimeConstraint))
			{
				throw new System.Exception("This json is not for AlgorithmMaxTimeConstraint");
			}

			if (obj["version"] != 1)
			{
				throw new System.Exception("AlgorithmMaxTimeConstraint unknown version: " + obj["version"]);
			}

			if (obj.ContainsKey("duration") && obj["duration"].IsNumber)
			{
				// Moving the start back by the saved duration continues the clock. Time that
				// passes between saving and loading is not counted.
				startTime = Epoch.Time - obj["duration"].AsNumber;
			}
		}
	}

	#endregion

	#region AlgorithmMinMaxTimeConstraint

	[PropertyChoiceTitle("Minimum and Maximum Time", "")]
	[DoubleFieldDisplay("MinimumTime", "Minimum Time", 180, unit:"s")]
	[DoubleFieldDisplay("MaximumTime", "Maximum Time", 600, unit:"s")]
	public class AlgorithmMinMaxTimeConstraint : AlgorithmTimeConstraintBase
	{
		private double startTime;

		[DisplayInputField("MinimumTime")]
		public double MinimumTime { get; set; }

		[DisplayInputField("MaximumTime")]
		public double MaximumTime { get; set; }

		/// <summary>
		/// Example: MinimumTime 180 and MaximumTime 600 allow the run to end from 180000 elapsed
		/// and force it to end at 600000. Between those two points the algorithm decides.
		/// </summary>
		public override bool CanEnd  => Epoch.Time - startTime >= MinimumTime * 1000d;
		public override bool MustEnd => Epoch.Time - startTime >= MaximumTime * 1000d;

		public override void Initialize()
		{
			startTime = Epoch.Time;
		}

		public override JsonValue SerializeState()
		{
			return new JsonObject
			{
				["type"]        = nameof(AlgorithmMinMaxTimeConstraint),
				["version"]     = 1,
				["duration"]    = Epoch.Time - startTime,
			};
		}

		public override void DeserializeState(JsonValue json)
		{
			JsonObject obj = json.AsJsonObject;
			if (obj == null)
			{
				throw new System.Exception("Expected JsonObject");
			}

			if (obj["type"] != nameof(AlgorithmMinMaxTimeConstraint))
			{
				throw new System.Exception("This json is not for AlgorithmMaxTimeConstraint");
			}

			if (obj["version"] != 1)
			{
				throw new System.Exception("AlgorithmMinMaxTimeConstraint unknown version: " + json["version"]);
			}

			if (obj.ContainsKey("duration") && obj["duration"].IsNumber)
			{
				startTime = Epoch.Time - obj["duration"].AsNumber;
			}
		}
	}

	#endregion

	#region AlgorithmMinTimeConstraint
	[PropertyChoiceTitle("Minimum Time", "")]
	[DoubleFieldDisplay("MinimumTime", "Minimum Time", 180, unit:"s")]
	public class AlgorithmMinTimeConstraint : AlgorithmTimeConstraintBase
	{
		private double startTime;

		[DisplayInputField("MinimumTime")]
		public double MinimumTime { get; set; }

		public override bool CanEnd => Epoch.Time - startTime >= MinimumTime * 1000d;
		/// <summary>
		/// Never forces an end, so a run under this constraint finishes only through the
		/// algorithm's own rules, once the minimum has passed.
		/// </summary>
		public override bool MustEnd => false;

		public override void Initialize()
		{
			startTime = Epoch.Time;
		}

		public override JsonValue SerializeState()
		{
			return new JsonObject
			{
				["type"]        = nameof(AlgorithmMinTimeConstraint),
				["version"]     = 1,
				["duration"]    = Epoch.Time - startTime,
			};
		}

		public override void DeserializeState(JsonValue json)
		{
			JsonObject obj = json.AsJsonObject;
			if (obj == null)
			{
				throw new System.Exception("Expected JsonObject");
			}

			if (obj["type"] != nameof(AlgorithmMinTimeConstraint))
			{
				throw new System.Exception("This json is not for AlgorithmMaxTimeConstraint");
			}

			if (obj["version"] != 1)
			{
				throw new System.Exception("AlgorithmMinTimeConstraint unknown version: " + json["version"]);
			}

			if (obj.ContainsKey("duration") && obj["duration"].IsNumber)
			{
				startTime = Epoch.Time - obj["duration"].AsNumber;
			}
		}
	}
	#endregion

	#region AlgorithmNoTimeConstraint
	[PropertyChoiceTitle("None", "")]
	public class AlgorithmNoTimeConstraint : AlgorithmTimeConstraintBase
	{
		/// <summary>
		/// Always allows ending and never forces it, which leaves the whole decision to the
		/// algorithm.
		/// </summary>
		public override bool CanEnd => true;
		public override bool MustEnd => false;

		public override void Initialize() {}

		/// <summary>
		/// There is no timing state, so only the type and version are written and checked.
		/// </summary>
		public override JsonValue SerializeState()
		{
			return new JsonObject
			{
				["type"] = nameof(AlgorithmNoTimeConstraint),
				["version"] = 1
			};
		}

		public override void DeserializeState(JsonValue json)
		{
			JsonObject obj = json.AsJsonObject;
			if (obj == null)
			{
				throw new System.Exception("Expected JsonObject");
			}

			if (obj["type"] != nameof(AlgorithmNoTimeConstraint))
			{
				throw new System.Exception("This json is not for AlgorithmMaxTimeConstraint");
			}

			if (obj["version"] != 1)
			{
				throw new System.Exception("AlgorithmNoTimeConstraint unknown version: " + json["version"]);
			}
		}
	}
	#endregion
}
