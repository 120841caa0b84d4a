/*
 * Shows the two flanker answer buttons, places them at the bottom corners of the camera view, and
 * turns taps or sequence events into responses. DoPresent anchors and hides the buttons, and the
 * sequence shows them with the "resp" key. A tap disables both buttons, darkens the chosen one and
 * answers through the handle stored by OnSequenceResponseNeeded, so that handle must arrive before
 * any tap or submit event. Button A answers 0 and button B answers 1.
 */
using EFMatCongruency;
using CoreSequence;
using KAUI;
using LeafShared;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseView : EFMatCongruencyResponseView
    {
        #region Parameters

        /// <summary>
        /// Subtracted from each white channel to tint a selected button; 1 - 0.65 leaves a 0.35
        /// grey.
        /// </summary>
        private float _darkenAmount = 0.65f;

        #endregion

        #region Internal
        private EFMatFlankerResponseViewElements _elements =>
            Elements as EFMatFlankerResponseViewElements;

        private EFMatFlankerResponseViewConfig _config =>
            Config as EFMatFlankerResponseViewConfig;

        protected void ShowButtons(bool show)
        {
            _elements.responseA.button.gameObject.SetActive(show);
            _elements.responseB.button.gameObject.SetActive(show);
        }

        float canvasScale = 0.00168f;

        protected void AnchorButtons()
        {

            // Both rectangles are in world units, because GetScreenCoordinates reads the buttons'
            // world corners.
            Rect aBounds = GetScreenCoordinates(_elements.responseA.GetComponent<RectTransform>());
            Rect bBounds = GetScreenCoordinates(_elements.responseB.GetComponent<RectTransform>());

            // Half of the scaled size, so the button centre lands that far inside the corner; for
            // example, a width of 2 and a panelScale of 1 give an inset of 1.
            float scaledWidthA = ((aBounds.max.x - aBounds.min.x) * (_config.panelScale / 2));
            float scaledHeightA = ((aBounds.max.y - aBounds.min.y) * (_config.panelScale / 2));

            float scaledWidthB = ((bBounds.max.x - bBounds.min.x) * (_config.panelScale / 2));
            float scaledHeightB = ((bBounds.max.y - bBounds.min.y) * (_config.panelScale / 2));

            // The camera's normalized viewport rect is multiplied by the screen size to get the
            // pixel positions of its bottom-left and bottom-right corners.
            var bottomLeft = new Vector2(_elements.cam.rect.xMin * Screen.width, _elements.cam.rect.yMin * Screen.height);
            var bottomRight = new Vector2(_elements.cam.rect.xMax * Screen.width, _elements.cam.rect.yMin * Screen.height);

            // The negated camera z is used as depth, so a camera at z = -10 projects the corner 10
            // units in front of it; button A is then moved right and up by its inset plus its
            // offsets.
            Vector3 aPos = _elements.cam.ScreenToWorldPoint(new Vector3(bottomLeft.x, bottomLeft.y, _elements.cam.transform.position.z * -1))
                           + new Vector3(scaledWidthA + _config.offsetAX, scaledHeightA + _config.offsetAY, 0);

            // Button B sits at the right edge, so its half width is subtracted to move it left
            // into view.
            Vector3 bPos = _elements.cam.ScreenToWorldPoint(new Vector3(bottomRight.x, bottomRight.y, _elements.cam.transform.position.z * -1))
                           + new Vector3(-scaledWidthB + _config.offsetBX, scaledHeightB + _config.offsetBY, 0);

            _elements.responseA.GetComponent<RectTransform>().position = aPos;
            _elements.responseB.GetComponent<RectTransform>().position = bPos;
        }

        public Rect GetScreenCoordinates(RectTransform uiElement)
        {
            var worldCorners = new Vector3[4];
            uiElement.GetWorldCorners(worldCorners);

            // In Unity's corner order, corner 0 is bottom-left and corner 2 is top-right, which
            // gives the origin and the size.
            var result = new Rect(
                worldCorners[0].x,
                worldCorners[0].y,
                worldCorners[2].x - worldCorners[0].x,
                worldCorners[2].y - worldCorners[0].y);

            return result;
        }

        #endregion

        #region EFMatCongruencyResponseView

        protected override bool DoPresent()
        {
            // The buttons are anchored and then hidden so they stay out of sight until the
            // sequence shows "resp". Colours are reset after the base presentation so that the
            // previous trial's darkened button does not carry over.
            AnchorButtons();
            ShowButtons(false);

            var retVal = base.DoPresent();

            ResetSelectedState();

            return retVal;
        }

        ISequenceResponseHandle<int> responseHandle;

        protected override void AddListeners()
        {
            // Clearing the listeners first keeps repeated calls from stacking duplicate tap
            // handlers.
            RemoveListeners();

            _elements.responseA.button.onClick.AddListener(() => TappedButton (0));
            _elements.responseB.button.onClick.AddListener(() => TappedButton (1));
        }

        protected override void RemoveListeners ()
        {
            _elements.responseA.button.onClick.RemoveAllListeners ();
            _elements.responseB.button.onClick.RemoveAllListeners ();
        }

        protected void EnableButtons(bool enable)
        {
            _elements.responseA.button.enabled = enable;
            _elements.responseB.button.enabled = enable;
        }
        #endregion

        protected override void TappedButton (int index)
        {
            // The buttons are disabled before the response is sent, so a second tap in the same
            // trial cannot send another answer.
            EnableButtons(false);

            ShowSelectedState(index);

            responseHandle.Respond(index);
        }

        #region ITaskSequenceEventHandler impl
        public override void ShowElement(string key, object content = null)
        {
            if(key == "resp") {
                EnableButtons(true);
                ShowButtons(true);
            }
        }

        public override void HideElement(string key)
        {
            if(key == "resp") {
                ShowButtons(false);
                EnableButtons(false);
            }
        }

        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            // Stores the handle for later taps and events; the explicit cast succeeds only for a
            // handle that is an ISequenceResponseHandle<int>.
            this.responseHandle = (ISequenceResponseHandle<int>)responseHandle;
        }

        public override void HandleSequenceEvent(ISequenceEvent e)
        {
            switch (e.Id)
            {
                // Sequence events answer with the same indices as the buttons but leave the
                // enabled state and colours unchanged.
                case "submitA":
                    responseHandle.Respond(0);
                    break;
                case "submitB":
                    responseHandle.Respond(1);
                    break;
            }
        }
        #endregion

        public void ShowSelectedState(int buttonIndex)
        {
            Button button = (buttonIndex == 0) ? _elements.responseA.button : _elements.responseB.button;

            button.image.color = ButtonColor(true);
        }

        public Color ButtonColor(bool selected)
        {
            Color initColor = Color.white;

            if (!selected)
                return initColor;

            // With the default darkening this gives RGB 0.35 with full alpha.
            return new Color(initColor.r - _darkenAmount, initColor.g - _darkenAmount, initColor.b - _darkenAmount);
        }

        public void ResetSelectedState()
        {
            // Both buttons go back to plain white, whichever one was darkened.
            _elements.responseA.button.image.color = ButtonColor(false);
            _elements.responseB.button.image.color = ButtonColor(false);
        }
    }
}
