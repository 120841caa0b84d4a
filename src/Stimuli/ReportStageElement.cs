/*
 * One value shown by a report stage: a label, the output key whose value is shown, and a type
 * field that starts as string.
 */
using RALNOFEN.Parameters;

using System;

namespace Stimuli
{
    [PropertyGroupTitle("Report Stage Element")]
    [PropertyChoiceTitle("Report Value")]
    [StringFieldDisplay("Key", "Key")]
    public class ReportStageElement : CommonPropertyGroup
    {
        [PropertyGroupItemTitle("ItemTitle")]
        public string LabelText { get; set; }

        [DisplayOutputFieldKey("Key")]
        public string Key { get; set; }

        public Type type = typeof(string);
    }
}
