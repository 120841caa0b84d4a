/*
 * Sequence generator configured through text fields: each display property takes a list of whole
 * numbers separated by a comma and a space, and Initialize parses them into the matching integer
 * list fields. The lists stay null until Initialize runs, and GenerateSequence returns a new empty
 * list of congruency dataset items.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;
using EFMat;
using EFMatCongruency;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SequenceGeneratorAlgorithm
{
	[PropertyChoiceTitle("Custom Sequences")]
	public class EFMatCancellationCustomSequencesGenerator : SequenceGeneratorAlgorithmBase
	{

		#region Display Parameters
		/// <summary>
		/// Practice, single and mixed amounts exist for targets, hard foils and color foils, plus
		/// one distribution string for each kind; each is paired with a same-named lower-case list
		/// below.
		/// </summary>
		[DisplayInputField("PracticeTargetAmount")]
		public string PracticeTargetAmount { get; set; }
		[DisplayInputField("SingleTargetAmount")]
		public string SingleTargetAmount { get; set; }
		[DisplayInputField("MixedTargetAmount")]
		public string MixedTargetAmount { get; set; }

		[DisplayInputField("PracticeHardFoilAmount")]
		public string PracticeHardFoilAmount { get; set; }
		[DisplayInputField("SingleHardFoilAmount")]
		public string SingleHardFoilAmount { get; set; }
		[DisplayInputField("MixedHardFoilAmount")]
		public string MixedHardFoilAmount { get; set; }

		[DisplayInputField("PracticeColorFoilAmount")]
		public string PracticeColorFoilAmount { get; set; }
		[DisplayInputField("SingleColorFoilAmount")]
		public string SingleColorFoilAmount { get; set; }
		[DisplayInputField("MixedColorFoilAmount")]
		public string MixedColorFoilAmount { get; set; }

		[DisplayInputField("TargetDistribution")]
		public string TargetDistribution { get; set; }
		[DisplayInputField("ColorFoilDistribution")]
		public string ColorFoilDistribution { get; set; }
		[DisplayInputField("HardFoilDistribution")]
		public string HardFoilDistribution { get; set; }
		#endregion

		#region Code Parameters

		/// <summary>
		/// These lists are filled only by Initialize, from the display properties above.
		/// </summary>
		public List<int> practiceTargetAmount;
		public List<int> singleTargetAmount;
		public List<int> mixedTargetAmount;

		public List<int> practiceHardFoilAmount;
		public List<int> singleHardFoilAmount;
		public List<int> mixedHardFoilAmount;

		public List<int> practiceColorFoilAmount;
		public List<int> singleColorFoilAmount;
		public List<int> mixedColorFoilAmount;

		public List<int> targetDistribution;
		public List<int> colorFoilDistribution;
		public List<int> hardFoilDistribution;

		#endregion

		public override void Initialize()
		{
			// The separator must be exactly ", ": "3, 4, 5" gives [3, 4, 5], but "3,4" stays one
			// part and int.Parse throws FormatException, as it does for an empty string. A null
			// property yields a null list through the null-conditional chain.
			practiceTargetAmount = PracticeTargetAmount?.Split(", ")?.Select(int.Parse)?.ToList();
			singleTargetAmount = SingleTargetAmount?.Split(", ")?.Select(int.Parse)?.ToList();
			mixedTargetAmount = MixedTargetAmount?.Split(", ")?.Select(int.Parse)?.ToList();

			practiceHardFoilAmount = PracticeHardFoilAmount?.Split(", ")?.Select(int.Parse)?.ToList();
			singleHardFoilAmount = SingleHardFoilAmount?.Split(", ")?.Select(int.Parse)?.ToList();
			mixedHardFoilAmount = MixedHardFoilAmount?.Split(", ")?.Select(int.Parse)?.ToList();

			practiceColorFoilAmount = PracticeColorFoilAmount?.Split(", ")?.Select(int.Parse)?.ToList();
			singleColorFoilAmount = SingleColorFoilAmount?.Split(", ")?.Select(int.Parse)?.ToList();
			mixedColorFoilAmount = MixedColorFoilAmount?.Split(", ")?.Select(int.Parse)?.ToList();

			targetDistribution = TargetDistribution?.Split(", ")?.Select(int.Parse)?.ToList();
			colorFoilDistribution = ColorFoilDistribution?.Split(", ")?.Select(int.Parse)?.ToList();
			hardFoilDistribution = HardFoilDistribution?.Split(", ")?.Select(int.Parse)?.ToList();
		}

		#region Misc
		private int defaultTargetAmount = 4;
		private int defaultColorFoilAmount = 2;
		private int defaultHardFoilAmount = 2;
		private int numberOfStimuli = 8;
		private int[] possibleTargets = { 3, 4, 5 };

		public override List<EFMatCongruencyDatasetItem> GenerateSequence()
		{
			return new List<EFMatCongruencyDatasetItem>();
		}
		#endregion
	}
}
