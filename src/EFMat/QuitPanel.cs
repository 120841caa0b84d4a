/*
 * Presents a quit button panel and, when it is tapped, asks in a Yes/No modal whether to quit.
 * Only Yes runs the stored callback and then dismisses the panel. Each Present makes a new
 * QuitPanelView with this object as its delegate, so taps come back through UserClickedQuit.
 */
using UnityEngine;
using RALNOFEN.UI.Dialogs;
using System;


namespace EFMat
{

public class QuitPanel : IQuitPanelViewDelegate
{

// PRIVATE PROPERTIES

private QuitPanelView _view;
private System.Action _confirmedQuit;


// PUBLIC METHODS
public void Present(bool canQuit, QuitPanelViewElements viewElements, Action confirmedQuit) {
    // Null elements return without storing the callback.
    if (viewElements == null) {
        return;
    }
    _confirmedQuit = confirmedQuit;
    CreateView();
    _view.Present(viewElements);
    // With canQuit false the panel is presented and then dismissed at once.
    if (canQuit == false) {
        Dismiss();
    }
}

public void Dismiss() {
    _view?.Dismiss();
}

// PRIVATE METHODS

private void CreateView() {
    _view = new QuitPanelView();
    _view.viewDelegate = this;
}

// QUIT PANEL VIEW DELEGATE

public void UserClickedQuit() {
    ConfirmQuit();
}

private void ConfirmQuit() {
    ModalDialog.ShowSimpleModal(
        ModalDialog.Mode.YesNo,
        "Confirm Quit",
        "Are you sure you want to quit?",
        (ModalDialog.Response response) => {
            switch(response) {
                case ModalDialog.Response.Yes:
                    ConfirmedQuit();
                    break;
                case ModalDialog.Response.No:
                    break;
                default:
                    Debug.LogError(string.Format("Unexpected ModalDialog.Response: {0}", response));
                    break;
            }
        }
    );
}

private void ConfirmedQuit() {
    Debug.Log("[QuitPanel] ConfirmedQuit\n");
    _confirmedQuit?.Invoke();
    Dismiss();
}

}
}
