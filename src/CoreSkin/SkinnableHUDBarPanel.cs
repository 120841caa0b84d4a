/*
 * Groups the layers of a HUD bar panel, base, gradient, halftone and stroke images with their
 * effects plus a TMP text field, for a HUDBarPanelSkinner invoked once from Start. An empty
 * selector skips the skin pass, and nothing in this class reskins later, so references changed
 * after Start are not styled.
 */
using DorbeDex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSkin
{
    public class SkinnableHUDBarPanel : MonoBehaviour, ISkinnableHUDBarPanel
    {
        private ISkinner skinner = new HUDBarPanelSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "DefaultHUDBarPanel";

        [field: SerializeField]
        public Image BaseImage { get; private set; }

        [field: SerializeField]
        public GarrerixButtonMeshEffect BaseGarrerixButtonMeshEffect { get; private set; }

        [field: SerializeField]
        public Image GradientImage { get; private set; }

        [field: SerializeField]
        public Image HalftoneImage { get; private set; }

        [field: SerializeField]
        public CoreStyle.CoreUIGradient HalftoneUIGradient { get; private set; }

        [field: SerializeField]
        public Image StrokeImage { get; private set; }

        [field: SerializeField]
        public GarrerixButtonMeshEffect StrokeGarrerixButtonMeshEffect { get; private set; }

        [field: SerializeField]
        public TMP_Text TextField { get; private set; }

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }
    }
}
