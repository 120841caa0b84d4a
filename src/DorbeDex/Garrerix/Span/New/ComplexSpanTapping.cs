/*
 * Turns four on-screen direction buttons into calls of one callback that carries a
 * ComplexMovementDirection, and shows or enables only the buttons that the chosen movement scheme
 * uses. Initialize must run first. It stores the callback and the scheme and wires each button's
 * click to its Report method. The two Set methods then read the stored scheme to decide which
 * buttons follow their argument. Under LeftAndRight the up and down buttons are forced off
 * whatever value is passed, so callers can pass one flag for the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;
using static DorbeDex.Garrerix.Span.New.SpanManager;

namespace DorbeDex.Garrerix.Span.New
{
    public class ComplexSpanTapping : MonoBehaviour
    {
        [SerializeField] private Button leftButton;
        [SerializeField] private Button rightButton;
        [SerializeField] private Button upButton;
        [SerializeField] private Button downButton;

        private System.Action<ComplexMovementDirection> buttonPressCallback;
        private ComplexMovementScheme movementScheme;

        /// <summary>
        /// Each call adds a further listener to every button, so running this twice makes every
        /// click report its direction twice.
        /// </summary>
        public void Initialize(System.Action<ComplexMovementDirection> buttonPressCallback, ComplexMovementScheme movementScheme)
        {
            this.buttonPressCallback = buttonPressCallback;
            this.movementScheme = movementScheme;

            leftButton.onClick.AddListener(ReportLeft);
            rightButton.onClick.AddListener(ReportRight);
            upButton.onClick.AddListener(ReportUp);
            downButton.onClick.AddListener(ReportDown);
        }

        /// <summary>
        /// With LeftAndRight only left and right follow the argument, and up and down become
        /// non-interactable even when true is passed. A scheme value matching neither case leaves
        /// every button as it was.
        /// </summary>
        public void SetInteractableRelevantButtons(bool interactable)
        {
            switch (movementScheme)
            {
                case ComplexMovementScheme.LeftAndRight:
                    leftButton.interactable = interactable;
                    rightButton.interactable = interactable;
                    upButton.interactable = false;
                    downButton.interactable = false;
                    break;

                case ComplexMovementScheme.All:
                    leftButton.interactable = interactable;
                    rightButton.interactable = interactable;
                    upButton.interactable = interactable;
                    downButton.interactable = interactable;
                    break;
            }
        }

        /// <summary>
        /// Uses the same split as SetInteractableRelevantButtons but toggles whole GameObjects, so
        /// under LeftAndRight the up and down buttons disappear instead of greying out.
        /// </summary>
        public void SetActiveRelevantButtons(bool active)
        {
            switch (movementScheme)
            {
                case ComplexMovementScheme.LeftAndRight:
                    leftButton.gameObject.SetActive(active);
                    rightButton.gameObject.SetActive(active);
                    upButton.gameObject.SetActive(false);
                    downButton.gameObject.SetActive(false);
                    break;

                case ComplexMovementScheme.All:
                    leftButton.gameObject.SetActive(active);
                    rightButton.gameObject.SetActive(active);
                    upButton.gameObject.SetActive(active);
                    downButton.gameObject.SetActive(active);
                    break;
            }
        }

        /// <summary>
        /// Each Report method only forwards a fixed direction to the callback stored by Initialize.
        /// The listeners exist only after Initialize, so the field is already assigned when a click
        /// arrives.
        /// </summary>
        private void ReportLeft()
        {
            buttonPressCallback(ComplexMovementDirection.left);
        }

        private void ReportRight()
        {
            buttonPressCallback(ComplexMovementDirection.right);
        }

        private void ReportUp()
        {
            buttonPressCallback(ComplexMovementDirection.up);
        }

        private void ReportDown()
        {
            buttonPressCallback(ComplexMovementDirection.down);
        }
    }
}
