/*
 * Settable slots for a difficulty algorithm and a sequence type, both null unless assigned.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.SequenceType;

namespace MNRead
{
	public class MNReadDatasetConfig
	{
		public IAdaptiveDifficultyAlgorithm DifficultyAlgorithm
        {
            get;
            set;
        }
		
		public ISequencesType SequenceType
		{
			get;
			set;
		}
	}
}
