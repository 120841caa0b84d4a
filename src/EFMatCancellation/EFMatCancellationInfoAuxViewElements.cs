/*
 * Adds two images and a TextMeshPro help label to the EFMat info view elements.
 */
using EFMat;
using TMPro;
using UnityEngine.UI;

namespace EFMatCancellation
{
    public class EFMatCancellationInfoAuxViewElements : EFMatInfoAuxViewElements
    {
        public Image image1;
        public Image image2;
        public TMP_Text helpLabel;
    }
}
