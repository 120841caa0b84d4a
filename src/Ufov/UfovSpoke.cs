using System;
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Ufov
{
    /// <summary>
    /// One spoke of the display: its distractor slots along the spoke, the target that replaces
    /// one slot, the line button a response taps, and the feedback mark.
    /// </summary>
    public class UfovSpoke : GeneralTaskView
    {
        private List<UfovDistractorSlotElements> _slots;

        private UfovSpokeElements _elements => Elements as UfovSpokeElements;
        private UfovSpokeConfig _config => Config as UfovSpokeConfig;

        /// <summary>
        /// The slots are cloned from the slot prefab once, slot i at offsetArray[i] along the
        /// spoke (or firstSlotOffset + i * slotSpacing without offsets).
        /// </summary>
        public override void Configure(ITaskViewConfig config)
        {
            base.Configure(config);
            CreateSlots();
        }

        private void CreateSlots()
        {
            if (_slots != null || _elements == null || _elements.slotPrefab == null)
                return;

            _slots = new List<UfovDistractorSlotElements>();
            var parent = _elements.slotsContainer != null ? _elements.slotsContainer : _elements.transform;
            for (int i = 0; i < _config.numSlots; i++)
            {
                var slot = UnityEngine.Object.Instantiate(_elements.slotPrefab, parent);
                slot.name = "Slot" + i;
                float offset = _config.offsetArray != null && i < _config.offsetArray.Length
                    ? _config.offsetArray[i]
                    : _config.firstSlotOffset + i * _config.slotSpacing;
                var rect = slot.transform as RectTransform;
                if (rect != null)
                {
                    rect.anchoredPosition = new Vector2(offset, 0f);
                    rect.sizeDelta = Vector2.one * _config.distractorSize;
                }
                slot.transform.localEulerAngles = _config.rotation;
                slot.gameObject.SetActive(false);
                _slots.Add(slot);
            }
        }

        protected override bool DoPresent()
        {
            _elements.gameObject.SetActive(true);
            return false;
        }

        protected override bool DoDismiss()
        {
            DismissSlots();
            DismissLine();
            if (_elements.feedback != null)
                _elements.feedback.gameObject.SetActive(false);
            return false;
        }

        public void PresentSlots()
        {
            if (_slots == null) return;
            foreach (var slot in _slots)
            {
                slot.image.sprite = _elements.distractorSprite;
                (slot.transform as RectTransform).sizeDelta = Vector2.one * _config.distractorSize;
                slot.gameObject.SetActive(true);
            }
        }

        public void DismissSlots()
        {
            if (_slots == null) return;
            foreach (var slot in _slots)
                slot.gameObject.SetActive(false);
        }

        /// <summary>The slot shows the target sprite at the target size in place of a distractor.</summary>
        public void PresentTarget(int slotNumber)
        {
            var slot = _slots[slotNumber];
            slot.image.sprite = _elements.targetSprite;
            (slot.transform as RectTransform).sizeDelta = Vector2.one * _config.targetSize;
            slot.gameObject.SetActive(true);
        }

        public void DismissTarget(int slotNumber)
        {
            var slot = _slots[slotNumber];
            slot.image.sprite = _elements.distractorSprite;
            (slot.transform as RectTransform).sizeDelta = Vector2.one * _config.distractorSize;
            slot.gameObject.SetActive(false);
        }

        /// <summary>Shows the line as a button; a tap reports this spoke.</summary>
        public void PresentLine(Action<UfovSpoke> tapped)
        {
            _elements.lineButton.onClick.RemoveAllListeners();
            _elements.lineButton.onClick.AddListener(() => tapped?.Invoke(this));
            _elements.lineButton.interactable = true;
            _elements.lineButton.gameObject.SetActive(true);
        }

        public void DismissLine()
        {
            if (_elements.lineButton == null) return;
            _elements.lineButton.onClick.RemoveAllListeners();
            _elements.lineButton.gameObject.SetActive(false);
        }

        public void DisableLineButton()
        {
            _elements.lineButton.interactable = false;
        }

        public void SetFeedbackSprite(Sprite sprite)
        {
            _elements.feedback.sprite = sprite;
            _elements.feedback.gameObject.SetActive(true);
        }

        /// <summary>Hides the feedback mark, whichever sprite it shows.</summary>
        public void HideFeedback(Sprite sprite)
        {
            _elements.feedback.gameObject.SetActive(false);
        }
    }

    public class UfovSpokeConfig : ITaskViewConfig
    {
        public int numSlots;
        public float firstSlotOffset;
        public float slotSpacing;
        public float[] offsetArray;
        public float distractorSize;
        public float targetSize;
        public Vector3 rotation;
    }

    /// <summary>
    /// The spoke prefab: its slots container, line button and feedback mark. The sprites and the
    /// slot prefab are handed in by the spokes view before the spoke is configured.
    /// </summary>
    public class UfovSpokeElements : MonoBehaviour, ITaskViewElements
    {
        public Transform slotsContainer;
        public Button lineButton;
        public Image feedback;
        [NonSerialized] public Sprite distractorSprite;
        [NonSerialized] public Sprite targetSprite;
        [NonSerialized] public UfovDistractorSlotElements slotPrefab;
    }
}
