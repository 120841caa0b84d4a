using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace Algorithm.RandomSequenceConstraint
{
    /// <summary>
    /// A rule a random draw must keep: whether a candidate may follow the most recent items
    /// (oldest first). HistoryDepth is how many recent items the rule needs to see.
    /// </summary>
    [PropertyGroupTitle("Constraint")]
    public interface IRandomSequenceConstraint : IPropertyGroup
    {
        int HistoryDepth { get; }
        void Initialize();
        bool IsAllowed(int candidate, List<int> recentItems);
    }

    /// <summary>No item is drawn more than MaxConsecutive times in a row.</summary>
    [PropertyChoiceTitle("Max Consecutive", "")]
    [IntFieldDisplay("MaxConsecutive", "Max Consecutive", 2, 1)]
    public class MaxConsecutiveConstraint : CommonPropertyGroup, IRandomSequenceConstraint
    {
        [DisplayInputField("MaxConsecutive")]
        public int MaxConsecutive { get; set; }

        public int HistoryDepth => MaxConsecutive;

        public void Initialize() { }

        public bool IsAllowed(int candidate, List<int> recentItems)
        {
            if (recentItems.Count < MaxConsecutive)
            {
                return true;
            }

            return !recentItems.Skip(recentItems.Count - MaxConsecutive).All(item => item == candidate);
        }
    }
}
