using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace RALNOFEN.SequenceType
{
    /// <summary>
    /// Where a task's item sequences come from, as a stage picks it.
    /// </summary>
    public interface ISequencesType : IPropertyGroup
    {
    }

    /// <summary>
    /// No sequences are given beforehand: the task makes its own.
    /// </summary>
    public abstract class NoPredeterminedSequenceType : CommonPropertyGroup, ISequencesType
    {
    }

    /// <summary>
    /// Sequences written out one a line, such as "12", "123", "12ABC".
    /// </summary>
    public abstract class CustomCoreSpanSequencesType : CommonPropertyGroup, ISequencesType
    {
        [DisplayInputField("CustomSequencesString")]
        public string CustomSequencesString { get; set; }

        /// <summary>
        /// The non-blank lines, trimmed.
        /// </summary>
        public IReadOnlyList<string> Sequences =>
            (CustomSequencesString ?? "")
                .Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim())
                .Where(x => x.Length > 0)
                .ToList();
    }
}
