/*
 * A Button that gives a pressed look by shifting its mesh, shadow and child text whenever the
 * selection state changes. Pressed moves them by depressedOffset and swaps the borders. Every
 * other state uses activeOffset while SetActivated(true) is in effect, or no offset otherwise.
 * Both mesh effects are looked up on first use and cached.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorbeDex.UI {
  [RequireComponent(typeof(GarrerixButtonMeshEffect))]
  public class GarrerixButton : Button {
    [SerializeField] private Vector2 depressedOffset = new Vector2(2.0f, -3.0f);
    [SerializeField] private Vector2 activeOffset = new Vector2(1.0f, -2.0f);
    [SerializeField] private Vector2 depressedShadowAdjustment = new Vector2(0.0f, -1.0f);

    private GarrerixButtonMeshEffect _buttonMeshEffect;
    private TextOffsetMeshEffect _buttonTextOffsetter;
    /// <summary>
    /// GetComponent runs on each access until it finds the component; after that the cached
    /// reference is returned.
    /// </summary>
    private GarrerixButtonMeshEffect buttonMeshEffect {
      get {
        if (_buttonMeshEffect == null) {
          _buttonMeshEffect = GetComponent<GarrerixButtonMeshEffect>();
        }

        return _buttonMeshEffect;
      }
    }
    private TextOffsetMeshEffect buttonTextOffsetter {
      get {
        if (_buttonTextOffsetter == null) {
          _buttonTextOffsetter = GetComponentInChildren<TextOffsetMeshEffect>();
        }

        return _buttonTextOffsetter;
      }
    }

    private bool activated;

    protected override void DoStateTransition(SelectionState state, bool instant) {
      base.DoStateTransition(state, instant);

      UpdateVisualsForSelectionState(state);
    }

    protected void UpdateVisualsForSelectionState(SelectionState state) {
      switch (state) {
        case SelectionState.Normal:
        case SelectionState.Highlighted:
        case SelectionState.Selected:
        case SelectionState.Disabled: {
          // With activeOffset (1, -2), an activated button sits slightly lowered even when not
          // pressed, and the shadow adjustment is zero in these states.
          var offset = activated ? activeOffset : Vector2.zero;
          buttonMeshEffect.SetOffsets(offset, Vector2.zero);
          buttonTextOffsetter.SetTextOffset(offset);
          buttonMeshEffect.SetBordersSwapped(false);
          break;
          }

        case SelectionState.Pressed: {
          buttonMeshEffect.SetOffsets(depressedOffset, depressedShadowAdjustment);
          buttonTextOffsetter.SetTextOffset(depressedOffset);
          buttonMeshEffect.SetBordersSwapped(true);
          break;
          }

        default: {
          Debug.LogError(string.Format("Unexpected SelectionState: {0}", state));
          break;
          }
      }
    }

    /// <summary>
    /// Visuals are refreshed only when the flag changes, but the highlight is set on every call.
    /// </summary>
    public void SetActivated(bool activate) {
      if (activate != activated) {
        activated = activate;
        UpdateVisualsForSelectionState(currentSelectionState);
      }

      buttonMeshEffect.SetHighlighted(activated);
    }
  }
}
