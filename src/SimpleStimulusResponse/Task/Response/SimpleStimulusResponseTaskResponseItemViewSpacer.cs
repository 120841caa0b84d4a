/*
 * Shows the first N of a serialized list of item transforms, hides the rest, and lays the shown
 * ones out in a row along world x, centred on this object's position. Callers pass the count for
 * each trial through ShowAndSpaceButtons. Awake calls it with zero so every item starts hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace SimpleStimulusResponse.Task.Response {
    public class SimpleStimulusResponseTaskResponseItemViewSpacer : MonoBehaviour {
        
        [SerializeField]
        private float unitsBetweenItems = 1f;
        [SerializeField]
        private List<Transform> responseItems = new List<Transform>();
        
        /// <summary>
        /// Fixed half-gap used only when exactly two items are shown; unitsBetweenItems is ignored
        /// in that case.
        /// </summary>
        private float spacingForTwoItems = 3.1f;
        
        private void Awake() {
            ShowAndSpaceButtons(0);
        }

        public void ShowAndSpaceButtons(int numNeeded) {
            if (responseItems.Count <= 0) {
                return;
            }
            
            // An out-of-range count logs and returns, leaving visibility and positions as they
            // were; zero is allowed and hides all items.
            if (numNeeded < 0 || numNeeded > responseItems.Count) {
                Debug.LogError("Invalid number of buttons needed for trial. Cannot space them out.");
                return;
            }
            
            EnableNeededButtons(numNeeded);
            DisableUnneededButtons(numNeeded);
            
            SpaceOutResponseItems(numNeeded);
        }
        
        private void EnableNeededButtons(int numNeeded) {
            for (int i = 0; i < numNeeded; ++i) {
                responseItems[i].gameObject.SetActive(true);
            }
        }

        private void DisableUnneededButtons(int numNeeded) {
            for (int i = numNeeded; i < responseItems.Count; ++i) {
                responseItems[i].gameObject.SetActive(false);
            }
        }

        private void SpaceOutResponseItems(int numItems) {
            // Two items get the fixed spacing: the first goes to +3.1 and the second to -3.1, the
            // reverse of the left-to-right order the general case uses.
            if (numItems == 2) {
                responseItems[0].transform.position = OffsetFromThisTransform(spacingForTwoItems);
                responseItems[1].transform.position = OffsetFromThisTransform(-spacingForTwoItems);
                return;
            }
            // General case with unitsBetweenItems 1: three items give pivot 1 and offsets -1, 0,
            // 1; four items give pivot 1 and -1.5, -0.5, 0.5, 1.5. With zero items the pivot
            // truncates to 0, so the hidden first item is still moved to -0.5.
            int pivot = (numItems - 1)/2;
            bool even = (numItems % 2 == 0);
            float offset = unitsBetweenItems / 2f;
            float curr = even ? -offset : 0;

            // start at pivot and move backwards
            for (int i = pivot; i >= 0; --i) {
                responseItems[i].transform.position = OffsetFromThisTransform(curr);
                if(i != 0) curr -= unitsBetweenItems;
            }
            
            // start at the last item and move back towards the pivot
            curr *= -1f;
            // curr now holds the leftmost offset negated, which is the rightmost offset, and it
            // walks inward toward the pivot.
            for (int i = numItems - 1; i > pivot; --i) {
                responseItems[i].transform.position = OffsetFromThisTransform(curr);
                curr -= unitsBetweenItems;
            }
        }

        /// <summary>
        /// Only x changes; y and z match this transform's world position.
        /// </summary>
        private Vector3 OffsetFromThisTransform(float currOffset) {
            return new Vector3(currOffset + transform.position.x, transform.position.y, transform.position.z);
        }
    }
}
