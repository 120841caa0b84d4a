using System.Collections.Generic;

namespace EFMatCancellation
{
    /// <summary>One row of a cancellation trial: its stimuli, left to right.</summary>
    public class EFMatCancellationDatasetRow
    {
        public List<EFMatCancellationDatasetItem> items = new List<EFMatCancellationDatasetItem>();
    }

    /// <summary>One stimulus of a row: its picture, its letter (letter rows), and whether it is a target.</summary>
    public class EFMatCancellationDatasetItem
    {
        public int imageIndex;
        public string letterText;
        public bool isTarget;
    }
}
