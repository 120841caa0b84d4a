/*
 * Wraps one stimulus-set sentence as an item of an MNReadDataset, keeping the same reference.
 */
using RALNOFEN.Mathematics;
using RALNOFEN.Utility.JSON;
using LightJson;

namespace MNRead
{
	public class MNReadDatasetItem
	{
		public MNReadStimulusSet.MNReadSentence stimulusSentence;

		public MNReadDatasetItem(MNReadStimulusSet.MNReadSentence sentence)
		{
			stimulusSentence = sentence;


		}
		


	}
}
