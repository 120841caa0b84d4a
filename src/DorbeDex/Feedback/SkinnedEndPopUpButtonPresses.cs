/*
 * Static handlers for the end pop-up's menu, retry and next buttons. Each one only writes a debug
 * log line naming its button.
 */
using UnityEngine;
using LightJson;
using RALNOFEN.Audio;
using RALNOFEN.Scenes;
using RALNOFEN.Users;

namespace DorbeDex.Feedback {
  public static class SkinnedEndPopUpButtonPresses {
    public static void MenuBtnPressed() {
      Debug.Log("[SkinnedEndPopUpButtonPresses] MenuBtnPressed\n");
    }

    public static void RetryBtnPressed() {
      Debug.Log("[SkinnedEndPopUpButtonPresses] RetryBtnPressed\n");
    }

    public static void NextBtnPressed()
    {
      Debug.Log("[SkinnedEndPopUpButtonPresses] NextBtnPressed\n");
    }
  }
}
