using System;
using System.Collections.Generic;

namespace JALVOTIA.Core {
	/// <summary>
	/// One item of a dataset: its values by name.
	/// </summary>
	[Serializable]
	public class CoreScenario {
		public Dictionary<string, object> data = new Dictionary<string, object>();
	}

	/// <summary>
	/// Scores a response given to a scenario.
	/// </summary>
	public interface ICoreScenarioEvaluator {
		bool Evaluate(CoreScenario scenario, int selectedValue);
	}

	/// <summary>
	/// A dataset of scenarios, with the evaluator that scores the answers to them.
	/// </summary>
	[Serializable]
	public class CoreDataSource {
		public List<CoreScenario> scenarios = new List<CoreScenario>();

		[NonSerialized]
		public ICoreScenarioEvaluator Evaluator;

		public virtual List<Dictionary<string, object>> GetList() {
			List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();
			foreach (CoreScenario scenario in scenarios) {
				items.Add(scenario.data);
			}
			return items;
		}
	}
}
