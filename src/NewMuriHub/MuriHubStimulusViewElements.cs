using JALVOTIA.Core;
using TMPro;

namespace NewMuriHub {
    /// <summary>
    /// The card of the next part: its label.
    /// </summary>
    public class MuriHubStimulusViewElements : CoreStimulusViewElements {
        public TextMeshProUGUI partLabel;
    }
}
