using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Cognitive.MatrixReasoning
{
    public class MatrixRow : MonoBehaviour
    {
        List<GameObject> imageSlots = new List<GameObject>();
        readonly private Color bgColor = new Color(.5f, .5f, .5f, 1f);

        /// <summary>
        /// Button slots come from the prefab, which must carry a MatrixImage with its background
        /// already assigned. Picture slots are built here: the background Image sits on the item
        /// and the picture on a child that fills it.
        /// </summary>
        GameObject BuildNewItem(bool buttonSlots, GameObject matrixButtonPrefab)
        {
            GameObject item;
            if (buttonSlots)
            {
                item = Instantiate(matrixButtonPrefab);
                item.transform.SetParent(gameObject.transform);
                item.transform.localScale = new Vector3(1, 1, 1);

                item.GetComponent<MatrixImage>().background.color = bgColor;
            }
            else
            {
                item = new GameObject("item");
                item.AddComponent<RectTransform>();
                item.transform.SetParent(gameObject.transform);
                item.transform.localScale = new Vector3(1, 1, 1);

                var matrixImage = item.AddComponent<MatrixImage>();
                matrixImage.background = item.AddComponent<Image>();

                var containerObject = new GameObject("Matrix Image Container");
                matrixImage.image = containerObject.AddComponent<Image>();
                var containerRect = containerObject.GetComponent<RectTransform>();
                // Anchors spanning 0 to 1 with zero offsets make the picture fill its parent.
                // SetParent with false keeps these local values.
                containerRect.anchorMin = new Vector2(0, 0);
                containerRect.anchorMax = new Vector2(1, 1);
                containerRect.SetParent(item.transform, false);
                item.transform.localScale = new Vector3(1, 1, 1);
                containerRect.offsetMin = new Vector2(0, 0);
                containerRect.offsetMax = new Vector2(0, 0);

                matrixImage.background.color = bgColor;
            }

            return item;
        }

        public void PrepareSlots(int id, int slotCount, bool buttonSlots, GameObject matrixButtonPrefab, 
            CoreTutorial.GeneralTutorialSceneObjectSource tutorialSceneObjectSource, string tutorialSceneObjectKey)
        {
            // Grows or shrinks the row to exactly slotCount slots. Existing slots are kept and
            // reused.
            int diff = slotCount - imageSlots.Count;
            if (diff == 0)
            {
                return;
            }

            if (diff > 0)
            {
                for (int i = imageSlots.Count; i < slotCount; i++)
                {
                    var temp = BuildNewItem(buttonSlots, matrixButtonPrefab);
                    temp.name = string.Format("Image{0}{1}", id, i);
                    imageSlots.Add(temp);

                    // Only newly built slots are registered. For example, key "Row", row id 2 and
                    // slot 3 give the entry "Row23".
                    tutorialSceneObjectSource.SetEntry($"{tutorialSceneObjectKey}{id}{i}", temp, false);
                }
            }
            else
            {
                int diffCount = 0;
                // Keeps the first slotCount children and removes the rest. This relies on the
                // row's children being exactly its slots, in order. Destruction is deferred, so
                // iterating the transform while destroying is fine.
                foreach(Transform t in gameObject.transform)
                {
                    if (++diffCount > slotCount)
                    {
                        imageSlots.Remove(t.gameObject);
                        Destroy(t.gameObject);
                    }
                }
            }
        }

        public void SetImage(int slot, Sprite image, MatrixReasoningEngine.ProblemSet formNumber)
        {
            if (slot < imageSlots.Count)
            {
                var padding = 85;
                // This compares by enum declaration order, so every ProblemSet declared from
                // SetD_1 through SetE_1 gets the padding. Other forms leave the slot's current
                // padding unchanged.
                if (formNumber >= MatrixReasoningEngine.ProblemSet.SetD_1 && formNumber <= MatrixReasoningEngine.ProblemSet.SetE_1)
                {
                    imageSlots[slot].GetComponent<MatrixImage>().image.raycastPadding = new Vector4(padding, padding, padding, padding);
                }

                imageSlots[slot].GetComponent<MatrixImage>().image.sprite = image;
                imageSlots[slot].GetComponent<MatrixImage>().image.type = Image.Type.Simple;
                imageSlots[slot].GetComponent<MatrixImage>().image.preserveAspect = false;
            }
            else
            {
                Debug.LogError(string.Format("Requested slot out of bounds. Slot: {0} / {1}", slot, imageSlots.Count - 1));
            }
        }

        /// <summary>
        /// Sets up button listeners for the buttons in this row using their index in the button collection
        /// </summary>
        /// <param name="engine"> The Engine reference for the script to call the HandleSelection method </param>
        /// <param name="startingIndex"> The number this row thinks it starts at in the overall collection </param>
        /// <returns> The total indices used in this row, meant to be used as the next rows starting index </returns>
        public int SetUpButtons(MatrixReasoningEngine engine, int startingIndex)
        {
            for (int i = 0; i < imageSlots.Count; i++)
            {
                MatrixReasoningButton button = imageSlots[i].GetComponent<MatrixReasoningButton>();
                if (button == null)
                {
                    Debug.LogError("Button not found!");
                    // On a missing button, the index of that slot is returned, and the remaining
                    // slots in this row are left unnumbered.
                    return startingIndex + i;
                }
                button.SetupButtons(engine, startingIndex + i);
            }

            return startingIndex + imageSlots.Count;
        }

        /// <summary>
        /// Updates the visual selection on all of the buttons in this row
        /// </summary>
        /// <param name="selectionIndex"> The index of the button that should visually be selected (-1 if no button should be selected) </param>
        public void UpdateSelection(int selectionIndex)
        {
            foreach (GameObject item in imageSlots)
            {
                MatrixReasoningButton button = item.GetComponent<MatrixReasoningButton>();
                if (button == null)
                {
                    Debug.LogError("Button not found!");
                    return;
                }

                // Every button receives the same overall index and decides for itself whether it
                // is the selected one. A missing button stops the loop, so later buttons keep
                // their old state.
                button.UpdateSelection(selectionIndex);
            }
        }

        /// <summary>
        /// Update the linkedview buttons to highlight the correct and/or wrong button
        /// </summary>
        /// <param name="correctIndex"> The correct answer button index</param>
        /// <param name="wrongIndex"> The wrong answer button index</param>
        public void PracticeHighlight(int correctIndex, int wrongIndex)
        {
            foreach (GameObject item in imageSlots)
            {
                MatrixReasoningButton button = item.GetComponent<MatrixReasoningButton>();
                if (button == null)
                {
                    Debug.LogError("Button not found!");
                    return;
                }

                // As with selection, each button compares both indices against its own.
                button.PracticeHighlight(correctIndex, wrongIndex);
            }
        }
    }
}
