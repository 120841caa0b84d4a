/*
 * Snapshots the layout and behavior of a StyledMemoryBox: slot count and size, spacing, animation
 * timing, fill direction, focus border options and slot colors. StyledMemoryBoxBlueData extends it
 * with the blue variant's border and fill switches, running the base copy first.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreStyle;
using CoreTutorial;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

namespace CoreStyle
{
    [System.Serializable]
    public class StyledMemoryBoxData
    {
        public bool isPartOfPrefab;

        public int nbackSlot;

        public int capacity = 5;
        public bool isPersistent = true;

        public float itemWidth = 150;
        public float itemHeight = 150;
        public float itemSpacing = 10;
        public float margins = 10;
        public float delay;
        public float duration = 0.5f;
        public Ease ease = Ease.OutQuad;

        public StyledMemoryBox.Direction direction;

        public bool enableOverlayFocusBorder = true;
        public bool enableMultipleFocusBorders = true;
        /// <summary>
        /// Starts as an empty list, but the constructor replaces it with the component's list.
        /// </summary>
        public List<int> multipleFocusSlotNums = new List<int>();

        public bool useRandomSlotBoxColors = false;
        public Color slotBoxColor = new Color(0.47f, 0.47f, 0.47f, 1);


        public StyledMemoryBoxData(StyledMemoryBox component)
        {
            itemWidth = component.itemWidth;
            itemHeight = component.itemHeight;
            itemSpacing = component.itemSpacing;
            margins = component.margins;
            capacity = component.capacity;
            nbackSlot = component.nbackSlot;
            isPersistent = component.isPersistent;
            delay = component.delay;
            duration = component.duration;
            ease = component.ease;
            direction = component.direction;
            enableOverlayFocusBorder = component.enableOverlayFocusBorder;
            enableMultipleFocusBorders = component.enableMultipleFocusBorders;
            // Shares the component's list instead of copying it, so later changes to the list show
            // on both sides.
            multipleFocusSlotNums = component.multipleFocusSlotNums;
            useRandomSlotBoxColors = component.useRandomSlotBoxColors;
            slotBoxColor = component.slotBoxColor;
        }
    }

    [System.Serializable]
    public class StyledMemoryBoxBlueData : StyledMemoryBoxData
    {
        public bool enableBorderAndFill = true;
        public bool enableFocusBorder = true;

        /// <summary>
        /// The base constructor runs before these two assignments, so every shared field is already
        /// filled.
        /// </summary>
        public StyledMemoryBoxBlueData(StyledMemoryBoxBlue component) : base(component)
        {
            enableBorderAndFill = component.enableBorderAndFill;
            enableFocusBorder = component.enableFocusBorder;
        }
    }
}
