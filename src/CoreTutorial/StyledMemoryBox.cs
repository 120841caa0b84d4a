using UnityEngine;
using UnityEngine.UI;
using Lean.Gui; // Using LeanGUI for focused border boxes
using DG.Tweening; // For animating transitions
using TMPro; // For TextMeshPro support
using System.Collections.Generic;


namespace CoreTutorial
{
    // MemoryBoxItem represents individual slots
    public class MemoryBoxItem : MonoBehaviour
    {
        /// <summary>
        /// Slot image; it is hidden by alpha 0 while empty and tinted or set to white once an item
        /// is applied.
        /// </summary>
        public Image image;  // Image component for the slot
        public TextMeshProUGUI label;  // Optional text label for the slot
        
        // Properties accessible in the editor
        [field: SerializeField]
        public int SlotNum { get; set; }  // Slot number/index in the memory box (useful for debugging)

        /// <summary>
        /// Sort key for SortSlotItems, compared with string.CompareTo, so numbers order as text
        /// ("10" before "9"). It must not be null while sorting.
        /// </summary>
        public string itemValue;
    }

    // StyledMemoryBox handles the shifting, animating, and positioning of items in a memory box
    public class StyledMemoryBox : StyledMessageReceiver
    {
        public bool useColorsInEditor = true;
        
        // Flags to enable or disable overlay focus border
        public bool enableOverlayFocusBorder = true;
        
        // Flags to enable or disable multiple focus borders
        public bool enableMultipleFocusBorders = true;
        /// <summary>
        /// Read in Start to clone one focus border per entry.
        /// UpdateAdditionalFocusBordersTransforms indexes those clones by position in this list, so
        /// the list must not grow after Start.
        /// </summary>
        public List<int> multipleFocusSlotNums;  // List of slot numbers where multiple focus borders are to be displayed
        
        // Parent container for the memory box
        public Transform container;
        
        public float itemWidth = 150f;  // Width of each item (slot)
        public float itemHeight = 150f;  // Height of each item (slot)
        
        public float itemSpacing = 10f;  // Space between slots
        public float margins = 10f;  // Margins around the memory box
        /// <summary>
        /// Only sizes the box. The rotation in AddItem cycles through slots.Count, which capacity
        /// need not match.
        /// </summary>
        public int capacity = 5;  // Maximum number of items
        
        // Animation parameters
        public float duration = 0.5f;  // Duration for transitions
        public Ease ease = Ease.OutQuad;  // Easing function for animations
        
        // Colors for slot boxes
        public Color slotBoxColor = new Color(0.47f, 0.47f, 0.47f, 1f);  // Primary slot box color
        
        // Flags to persist slot mappings across restarts
        public bool isPersistent = true;  // Retains slot-to-object mappings on restarts
        
        // LeanGUI box components for focus and standard borders
        public LeanBox border;  // Standard border around the memory box
        public LeanBox focusBorder;  // Border for focused slot
        protected List<LeanBox> additionalFocusBorders;  // Additional focus borders for the slots in multipleFocusSlotNums
        
        // List of slots in the memory box
        public List<MemoryBoxItem> slots;
        
        /// <summary>
        /// BumpNBack only increments this; nothing here wraps it back.
        /// </summary>
        public int nbackSlot;  // Set to a number from 0 to capacity - 1. Add a focus border plus this for every item to make the nback system
        /// <summary>
        /// Applied through SetDelay to every tween of one update, and to the timer before a new
        /// item appears.
        /// </summary>
        public float delay;  // Add a delay to the animation after the update is called.
        public bool useRandomSlotBoxColors;  // Flag to give each new slot box a random color
        public Direction direction = Direction.Left;  // Direction in which the items will be added and shifted

        // Enum for shifting direction (left, right, up, or down)
        public enum Direction { Left, Right, Up, Down}
        /// <summary>
        /// Adds since the last Reset or Clear, wrapped to slots.Count; it picks the list index that
        /// receives the next item.
        /// </summary>
        public int shiftCount = 0;
        private bool _hasAppliedBase = false;

        private Sprite _nextSprite = null;  // Sprite to apply after the transition
        private string _nextLabel = null;  // Text to apply after the transition

        /// <summary>
        /// Tweened from 100 to 0 only as a timer for ApplyTheNewImage; nothing else reads it.
        /// </summary>
        private float _pct = 100;  // Used internally to manage transition animation
        private int _focusIndex;  // Current focused slot index
        /// <summary>
        /// Cached by UpdateBox and read by ItemPosHome, so positions use the size from the last
        /// UpdateBox; before the first one it is zero.
        /// </summary>
        private Vector2 _size;  // Size of the box container

        protected float Duration
        {
            get
            {
                // Zero outside play mode, so edit-mode updates set values at once instead of
                // starting tweens.
                return Application.isPlaying && Application.isPlaying? duration : 0;
            }
        }

        /// <summary>
        /// Captured when "add-me" arrives. It is written to the slot only when ApplyTheNewImage
        /// applies a sprite or label, which may be after the tween.
        /// </summary>
        private string _slotValue = "0";
        
        // Initializes the focus border components
        void Start()
        {
            // Add a border around the focused border... this is not functional for the logic of the tutorial,
            // it's used so that you can see the focus border against other borders and non-tutorial screen components
            var focusRect = (focusBorder as LeanBox).transform as RectTransform;
            // Grows the focus border by 10 in each dimension, e.g. 150×150 becomes 160×160.
            if (focusRect != null)
            {
                var w = focusRect.sizeDelta.x + 10;
                var h = focusRect.sizeDelta.y + 10;
                focusRect.sizeDelta = new Vector2(w, h);
            }
            
            // Add multiple focus borders if enabled
            if (enableMultipleFocusBorders)
            {
                // Stays null when disabled, and UpdateAdditionalFocusBordersTransforms then does
                // nothing.
                additionalFocusBorders = new List<LeanBox>();

                foreach (var num in multipleFocusSlotNums)
                {
                    // Clones start on the main border's world pose;
                    // UpdateAdditionalFocusBordersTransforms then moves each to its slot.
                    var newSlotBoxAsLeanBox = Instantiate((LeanBox)focusBorder);
                    newSlotBoxAsLeanBox.transform.SetParent(container);
                    newSlotBoxAsLeanBox.transform.position = focusBorder.transform.position;
                    newSlotBoxAsLeanBox.transform.rotation = focusBorder.transform.rotation;
                    newSlotBoxAsLeanBox.transform.localScale = focusBorder.transform.localScale;
                    additionalFocusBorders.Add(newSlotBoxAsLeanBox);
                }
                UpdateAdditionalFocusBordersTransforms();
            }
            
            // Add overlay focus border if enabled
            if (enableOverlayFocusBorder)
            {
                // Must run after the clones exist, since each clone gets its own overlay.
                AddOverlayFocusBorder(focusBorder as LeanBox);
                if (enableMultipleFocusBorders)
                {
                    foreach (var box in additionalFocusBorders)
                    {
                        AddOverlayFocusBorder(box);
                    }
                }
            }
            
        }

        /// <summary>
        /// The copy is parented under this box's parent rather than the container, and gets a
        /// FollowTransform set to the main focus border.
        /// </summary>
        public void AddOverlayFocusBorder(LeanBox parentFocusBorder)
        {
            var overlayFocus = Instantiate(parentFocusBorder);
            overlayFocus.transform.SetParent(transform.parent);
            var follow = overlayFocus.gameObject.AddComponent<FollowTransform>();
            follow.SetObjToFollow(focusBorder.gameObject);
            follow.SetPreviousParent(transform.gameObject);
        }

        // Returns the component type for this memory box (useful for animations)
        public override string GetComponentType() => "StyledMemoryBox";

        // Applies memory box changes (used by the animation system)
        public override void ApplyBase()
        {
            // In play with isPersistent, only the first ApplyBase lays out and later calls keep
            // the slots as they are. Otherwise every call redraws.
            if (Application.isPlaying && isPersistent)
            {
                if (!_hasAppliedBase)
                {
                    _hasAppliedBase = true;
                    UpdateDisplay();
                }
                return;
            }
            UpdateDisplay();
        }

        // Receives messages (e.g., for adding items or resetting the memory box)
        public override void ReceiveMessage(Transform sender, string message, string messageParams)
        {
            // A sender's Image wins over its TextMeshProUGUI, and a sender with neither is
            // ignored. Image items take their value from messageParams, text items from the text
            // itself.
            if ("add-me" == message)
            {
                _nextSprite = null;
                _nextLabel = null;
                var img = sender.gameObject.GetComponent<Image>();
                if (img != null)
                {
                    _slotValue = messageParams;
                    AddItem(img.sprite);
                    return;
                }
                var text = sender.gameObject.GetComponent<TextMeshProUGUI>();
                if (text != null)
                {
                    _slotValue = text.text.ToString();
                    AddItem(null, text.text);
                    return;
                }
            } // if " add me"
            else if ("reset" == message)
            {
                Reset();
            }
            else if ("bump-capacity" == message)
            {
                BumpCapacity();
            }
            else if ("clear" == message)
            {
                Clear();
            }
            else if ("bump-nback" == message)
            {
                BumpNBack();
            }
            else if ("sort" == message)
            {
                // "desc" or "descending" in any case sorts descending; anything else, including
                // null, sorts ascending.
                if (messageParams != null &&
                    (messageParams.ToLowerInvariant().Equals("desc") ||
                    messageParams.ToLowerInvariant().Equals("descending")))
                {
                    SortSlotItems(false);
                }
                else
                {
                    SortSlotItems();
                }
            }
        }

        /// <summary>
        /// Unlike Clear, this also drops capacity to 1, shrinking the box to one slot. Neither
        /// clears labels or itemValue.
        /// </summary>
        public virtual void Reset()
        {
            shiftCount = 0;
            capacity = 1;
            for (var i = 0; i < slots.Count; i++)
            {
                slots[i].image.sprite = null;
                // Restores each slot's position to its list index, which the rotation in AddItem
                // starts from.
                slots[i].SlotNum = i;
                slots[i].image.color = Color.clear;
            }
            UpdateDisplay(); // Refresh the memory box display
        }
        
        // Clears all slots and restores initial state
        public void Clear()
        {
            shiftCount = 0;
            for (var i = 0; i < slots.Count; i++)
            {
                slots[i].image.sprite = null;
                slots[i].SlotNum = i;
                slots[i].image.color = Color.clear;
            }
            UpdateDisplay(); // Refresh the memory box display
        }
        
        // Moves the focus border to the next slot in the nback pattern
        public void BumpNBack()
        {
            // Moves only the main focus border, at once and with no tween, using the cached box
            // size.
            nbackSlot++;
            var items = ItemPosHome();
            var step = LayoutStep();
            var ipos = new Vector2(items.x + step.x * nbackSlot, items.y + step.y * nbackSlot);
            (focusBorder.transform as RectTransform).anchoredPosition = ipos;
        }

        // Increases the memory box capacity by 1
        public virtual void BumpCapacity()
        {
            SetCapacity(capacity + 1);
        }

        // Sets the memory box capacity to a specific value
        public void SetCapacity(int newCapacity)
        {
            capacity = newCapacity;
            UpdateDisplay(); // Refresh the display with the new capacity
        }
        
        // Adds a test item to the memory box
        public void TestAdd()
        {
            AddItem(null);
        }

        // Adds a new item (image or text) to the memory box
        public void AddItem(Sprite sprite, string label = null)
        {
            // Every slot moves one position on, wrapping at slots.Count. While SlotNum started
            // equal to list index, the slot chosen below always lands on position 0: with 5 slots
            // the first add fills index 4, the next index 3.
            for (var i = 0; i < slots.Count; i++)
            {
                slots[i].SlotNum++;
                slots[i].SlotNum %= slots.Count;
            }

            // Wraps before use: with 5 slots the chosen indexes run 4, 3, 2, 1, 0, 4, ...
            shiftCount %= slots.Count; // Reset shift count if it exceeds total slots
            _focusIndex = slots.Count - 1 - shiftCount; // Determine which slot gets the new item
            shiftCount++;

            // Hidden before UpdateDisplay, so the reused slot moves to position 0 while invisible.
            ClearSlot(_focusIndex); // Clear the slot that will receive the new item
            UpdateDisplay(); // Update the layout and focus border
            // Stored after UpdateDisplay; ApplyTheNewImage reads them now or when the timer ends.
            _nextLabel = label;
            _nextSprite = sprite;
            
            // Animate the transition to show the new item. This doesn't matter on flyin animations.
            if (Duration <= 0)
            {
                ApplyTheNewImage(); // Apply the new item to the slot immediately
            }
            else
            {
                // The tween only times the reveal: the item appears after delay plus Duration, as
                // the slots finish moving.
                _pct = 100;
                var focusIndex = _focusIndex;
                var slotValue = _slotValue;
                DOTween.To(() => _pct, x => _pct = x, 0, Duration)
                    .SetEase(ease)
                    .SetDelay(delay)
                    .OnComplete(() =>
                    {
                        _focusIndex = focusIndex;
                        _nextSprite = sprite;
                        _nextLabel = label;
                        _slotValue = slotValue;
                        ApplyTheNewImage();
                    });
            }
        }

        /// <summary>
        /// Reorders the slots list itself. Only slots with a non-blank itemValue get new positions,
        /// packed from 0 and set at once; blank ones keep their SlotNum and place.
        /// </summary>
        public void SortSlotItems(bool ascending = true)
        {
            if (ascending)
            {
                slots.Sort((x, y) => x.itemValue.CompareTo(y.itemValue));
            }
            else
            {
                // The swapped parameter names reverse the comparison.
                slots.Sort((y, x) => x.itemValue.CompareTo(y.itemValue));
            }

            var n = 0;
            var items = ItemPosHome();
            var step = LayoutStep();
            foreach (var item in slots)
            {
                if (!string.IsNullOrWhiteSpace(item.itemValue))
                {
                    item.SlotNum = n;
                    n++;
                    var r = item.transform as RectTransform;
                    var s = new Vector2(itemWidth, itemHeight);
                    var p = new Vector2(items.x + step.x * item.SlotNum, items.y + step.y * item.SlotNum);
                    r.sizeDelta = s;
                    r.anchoredPosition = p;
                }
            }
        }

        // Applies the new item sprite to the focused slot
        void ApplyTheNewImage()
        {
            // A sprite below overrides this colour to white so the sprite shows untinted.
            if (useRandomSlotBoxColors)
            {
                var newColor = new Color(Random.value, Random.value, Random.value, 1f);
                slots[_focusIndex].image.color = newColor;
            }
            else
            {
                slots[_focusIndex].image.color = slotBoxColor;
            }

            if (_nextSprite != null)
            {
                slots[_focusIndex].image.sprite = _nextSprite;
                slots[_focusIndex].image.color = Color.white;
                slots[_focusIndex].itemValue = _slotValue;
            }
            
            // Text items need a label assigned on the slot.
            if (_nextLabel != null)
            {
                slots[_focusIndex].label.text = _nextLabel;
                slots[_focusIndex].itemValue = _slotValue;
            }
        }
        
        // Clears the slot at the given index (no image)
        void ClearSlot(int index)
        {
            slots[index].image.sprite = null;
            // Keeps the RGB and zeroes alpha; ApplyTheNewImage sets a new colour anyway.
            var cer = slots[index].image.color.r;
            var ceg = slots[index].image.color.g;
            var ceb = slots[index].image.color.b;
            slots[index].image.color = new Color(cer, ceg, ceb, 0);
        }

        // Main method to update the display of the memory box
        public void UpdateDisplay()
        {
            // Order matters: UpdateBox refreshes _size, which the next three steps read through
            // ItemPosHome.
            UpdateBox();
            UpdateFocusBorder();
            UpdateLayout();
            UpdateAdditionalFocusBordersTransforms();
        }
        
        // Updates the size and position of the box
        private void UpdateBox()
        {
            _size = BoxSize();
            var containerRect = container as RectTransform;
            if (Duration > 0)
            {
                containerRect.DOSizeDelta(_size, Duration).SetEase(ease).SetDelay(delay);
                containerRect.DOAnchorPos(BoxPosition(_size), Duration).SetEase(ease).SetDelay(delay);
            }
            else
            {
                containerRect.sizeDelta = _size;
                containerRect.anchoredPosition = BoxPosition(_size);
            }
        }
        
        // Updates the size and position of the focus border
        private void UpdateFocusBorder()
        {
            var rectTransform = (focusBorder.transform as RectTransform);
            var size = new Vector2(itemWidth, itemHeight);
            var items = ItemPosHome();
            var step = LayoutStep();
            var ipos = new Vector2(items.x + step.x * nbackSlot, items.y + step.y * nbackSlot);

            if (Duration > 0)
            {
                rectTransform.DOSizeDelta(size, Duration).SetEase(ease).SetDelay(delay);
                rectTransform.DOAnchorPos(ipos, Duration).SetEase(ease).SetDelay(delay);
            }
            else
            {
                rectTransform.sizeDelta = size;
                rectTransform.anchoredPosition = ipos;
            }
        }
        
        protected void UpdateAdditionalFocusBordersTransforms()
        {
            // Null before Start and whenever multiple focus borders are off.
            if (additionalFocusBorders == null) return;
            for (var i = 0; i < multipleFocusSlotNums.Count; i++)
            {
                UpdateFocusBorder(multipleFocusSlotNums[i], additionalFocusBorders[i]);
            }
        }
        
        // Updates the size and position of the focus border
        private void UpdateFocusBorder(int slotNum, LeanBox focusBorder)
        {
            var rectTransform = (focusBorder.transform as RectTransform);
            var size = new Vector2(itemWidth, itemHeight);
            var items = ItemPosHome();
            var step = LayoutStep();
            var ipos = new Vector2(items.x + step.x * slotNum, items.y + step.y * slotNum);

            if (Duration > 0)
            {
                rectTransform.DOSizeDelta(size, Duration).SetEase(ease).SetDelay(delay);
                rectTransform.DOAnchorPos(ipos, Duration).SetEase(ease).SetDelay(delay);
            }
            else
            {
                rectTransform.sizeDelta = size;
                rectTransform.anchoredPosition = ipos;
            }
        }
        
        // Updates the layout of slots in the memory box (after shift)
        private void UpdateLayout()
        {
            var items = ItemPosHome();
            var step = LayoutStep();
            foreach (var item in slots)
            {
                var r = item.transform as RectTransform;
                var s = new Vector2(itemWidth, itemHeight);
                var p = new Vector2(items.x + step.x * item.SlotNum, items.y + step.y * item.SlotNum);
                if (Duration > 0)
                {
                    r.DOSizeDelta(s, Duration).SetEase(ease).SetDelay(delay);
                    r.DOAnchorPos(p, Duration).SetEase(ease).SetDelay(delay);
                }
                else
                {
                    r.sizeDelta = s;
                    r.anchoredPosition = p;
                }
            }
        }

        // Direction checks
        private bool Vertical => direction is Direction.Up or Direction.Down;
        private bool Horizontal => direction is Direction.Left or Direction.Right;
        private bool Left => direction == Direction.Left;
        private bool Right => direction == Direction.Right;
        private bool Up => direction == Direction.Up;
        private bool Down => direction == Direction.Down;
        
        // Calculates the size of the memory box based on capacity and items
        private Vector2 BoxSize()
        {
            // With the defaults, Left and capacity 5: 150×5 + 10×4 + 10×2 = 810 wide, 150 + 20 =
            // 170 high.
            return new Vector2(
                Horizontal ? itemWidth * capacity + itemSpacing * (capacity - 1) + margins * 2 : itemWidth + margins * 2,
                Vertical ? itemHeight * capacity + itemSpacing * (capacity - 1) + margins * 2 : itemHeight + margins * 2
            );
        }

        // Calculates the position of the memory box based on its size
        private Vector2 BoxPosition(Vector2 size)
        {
            // Offsets the box so position 0 stays put as capacity changes. With the numbers above
            // and Left, the box sits at x = -320 and ItemPosHome gives +320, so position 0 sums to
            // 0 for any capacity.
            var leftOrRight = Left ? -1 : 1;
            var upOrDown = Up ? -1 : 1;
            return new Vector2(
                leftOrRight * (Horizontal ? size.x / 2 - (itemWidth / 2 + margins) : 0),
                upOrDown * (Vertical ? -size.y / 2 + (itemHeight / 2) + margins : 0)
            );
        }

        // Calculates the position of an item when it's first added
        private Vector2 ItemPosHome()
        {
            var leftOrRight = Right ? -1 : 1;
            var upOrDown = Up ? -1 : 1;
            return new Vector2(
                leftOrRight * (_size.x / 2) + -leftOrRight * (itemWidth / 2 + margins),
                upOrDown * (_size.y / 2) + -upOrDown * (itemHeight / 2 + margins)
            );
        }

        /// <summary>
        /// One position per step, e.g. 150 + 10 = 160. Left and Down step negative, Right and Up
        /// positive, since UI y grows upward.
        /// </summary>
        private Vector2 LayoutStep()
        {
            var leftOrRight = Left ? -1 : 1;
            var upOrDown = Up ? 1 : -1;
            return new Vector2(leftOrRight * (Horizontal ? (itemWidth + itemSpacing) : 0),
                upOrDown * (Vertical ? itemHeight + itemSpacing : 0));
        }
    }
}
