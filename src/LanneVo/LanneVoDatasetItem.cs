using JALVOTIA;

namespace NewLanneVo
{
	/// <summary>
	/// One trial: the arrow keys of the left and right places ("" for an empty place), the two
	/// response labels and the correct response (1 or 2).
	/// </summary>
	public class LanneVoDatasetItem : IJalvotiaDatasetItem
	{
		public int trialN;
		public string stimLeft;
		public string stimRight;
		public string choiceA;
		public string choiceB;
		/// <summary>
		/// The evaluator compares this with the selected response index.
		/// </summary>
		public int correct;
		public string type;
	}
}
