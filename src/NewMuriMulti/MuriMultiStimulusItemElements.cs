/*
 * Scene references for one stimulus item: its image and the top, main and bottom text labels.
 */
using JALVOTIA.Core;
using TMPro;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace NewMuriMulti
{
    public class MuriMultiStimulusItemElements : CoreStimulusViewElements
    {
        public Image image;
        public TextMeshProUGUI topLabel;
        public TextMeshProUGUI label;
        public TextMeshProUGUI bottomLabel;
    }
}
