/*
 * When a practice response button is tapped, all buttons are disabled and hidden and the chosen
 * one is shown as selected, before the base response handling runs.
 */
using UnityEngine;
using UnityEngine.UI;
using KAUI;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerPracticeResponseView : EFMatFlankerResponseView
    {
        bool isPractice = true;

        override protected void TappedButton (int index)
        {
            EnableButtons(false);
            ShowButtons(false);
            ShowSelectedState(index);
            base.TappedButton(index);
        }
    }
}
