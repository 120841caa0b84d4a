/*
 * Runs one stored callback when a pointer goes down on this object. AddPointerDownListener
 * replaces any earlier callback, and nothing runs until one is set.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DorbeDex.UI {
  public class AdvancedButton : MonoBehaviour, IPointerDownHandler {
    private Action pointerDownAction;

    public void AddPointerDownListener(Action action) {
      pointerDownAction = action;
    }

    public void OnPointerDown(PointerEventData eventData) {
      pointerDownAction?.Invoke();
    }
  }
}
