/*
 * Skip-button option that always shows the button and records whether the task ran: a skip press
 * sets RunTask to false, a release sets it true.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyChoiceTitle("Can Skip", "RunTask")]
    [StringFieldDisplay("RunTask", "Ran Task Variable", "")]
    public class AllowSkipType : CommonPropertyGroup, ISkipButtonType
    {
        public bool ShowSkipButton => true;

        public void SetSkipPressed(bool pressed)
        {
            RunTask = !pressed;
        }

        [OutputField("RunTask")]
        public bool RunTask { get; set; }

        [DisplayOutputFieldKey("RunTask")]
        public string RunTaskKey { get; set; }
    }
}
