/*
 * Holds the button that each of the three test presentations wires to its TappedBtn.
 */
using ActivityUx;
using UnityEngine;
using UnityEngine.UI;

public class TestActivity1PresentationElements: ActivityPresentationElements
{
    public Button btn;
}
