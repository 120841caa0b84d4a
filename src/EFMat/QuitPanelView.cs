/*
 * Shows the quit panel object and forwards button clicks to its delegate; Dismiss removes the
 * listeners, drops the delegate and hides the object.
 */
using UnityEngine;

namespace EFMat
{
// '/Quit Panel'
public class QuitPanelView
{

// PRIVATE PROPERTIES

private QuitPanelViewElements _viewElements;

// PUBLIC PROPERTIES

public IQuitPanelViewDelegate viewDelegate;


// PUBLIC METHODS

public void Present(QuitPanelViewElements viewElements) {
    _viewElements = viewElements;
    _viewElements.gameObject.SetActive(true);
    AddListeners();
}

public void Dismiss() {
    RemoveListeners();
    viewDelegate = null;
    _viewElements.gameObject.SetActive(false);
}

private void TappedQuit() {
    viewDelegate?.UserClickedQuit();
}

private void AddListeners() {
    // Clearing first keeps a repeated Present from adding TappedQuit twice.
    RemoveListeners();
    _viewElements.btnQuit.onClick.AddListener(TappedQuit);
}

private void RemoveListeners() {
    _viewElements.btnQuit.onClick.RemoveAllListeners();
}

}
}
