/*
 * Inspector reference to the button that QuitPanelView listens on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EFMat
{

// '/Quit Panel'
public class QuitPanelViewElements : MonoBehaviour
{

public Button btnQuit;

}

}
