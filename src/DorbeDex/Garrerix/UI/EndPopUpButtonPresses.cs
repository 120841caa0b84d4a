/*
 * Static relay for the end pop-up buttons: each of the three methods unpauses through
 * GameModeManager and then raises the same AnyButtonPressed event, so subscribers cannot tell
 * which button was pressed.
 */
using System;

namespace DorbeDex.Garrerix.UI
{
    public static class EndPopUpButtonPresses
    {
        public static event Action AnyButtonPressed;

        public static void MenuBtnPressed()
        {
            GameModeManager.Unpause();
            AnyButtonPressed?.Invoke();
        }
        public static void RetryBtnPressed()
        {
            GameModeManager.Unpause();
            AnyButtonPressed?.Invoke();
        }
        public static void NextBtnPressed()
        {
            GameModeManager.Unpause();
            AnyButtonPressed?.Invoke();
        }
    }
}
