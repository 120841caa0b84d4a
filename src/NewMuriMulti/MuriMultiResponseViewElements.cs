/*
 * Scene references for the response view: the response buttons, paired with responseConfigs by
 * index, and the feedback elements.
 */
using System.Collections.Generic;
using JALVOTIA.Core;
using UnityEngine.UI;

namespace NewMuriMulti
{
    public class MuriMultiResponseViewElements : CoreResponseViewElements
    {
        public Button button2;
        public List<MuriMultiResponseButton> ResponseButtons;
        public NewMuri.MuriFeedbackViewElements feedback;
    }
}
