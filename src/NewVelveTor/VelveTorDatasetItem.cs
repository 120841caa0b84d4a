using JALVOTIA;

namespace NewVelveTor
{
	/// <summary>
	/// One trial: the word and ink colour of the stimulus and of each response, resolved from the
	/// trial file's combos, and the correct response (1 or 2).
	/// </summary>
	public class VelveTorDatasetItem : IJalvotiaDatasetItem
	{
		public int trialN;
		public string stimLabel;
		public string stimColor;
		public string resp1Label;
		public string resp1Color;
		public string resp2Label;
		public string resp2Color;
		/// <summary>
		/// The evaluator compares this with the selected response index.
		/// </summary>
		public int correct;
		public string trialType;
		public string trialSwitch;
	}
}
