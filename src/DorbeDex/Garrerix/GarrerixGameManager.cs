/*
 * Abstract contract for game-mode managers. Player asks the current manager to consume touch or
 * mouse input first, where true means handled and no jump follows. It also declares quit,
 * level-end and death notifications.
 */
using DorbeDex.Garrerix.Scene;
using DorbeDex.Garrerix.Stats;
using DorbeDex.Garrerix.UI;
using DorbeDex.Garrerix.Content;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.EventSystems;


namespace DorbeDex.Garrerix
{
    public abstract class GarrerixGameManager : MonoBehaviour
    {
        public abstract bool HandleTouchInput(Touch touch);
        public abstract bool HandleMouseInput();

        protected abstract void FillFeedbackModel();

        public abstract void QuitGame();

        public abstract void NotifyPlayerEnteredEndLevel();
        public abstract void NotifyPlayerDied();
    }
}
