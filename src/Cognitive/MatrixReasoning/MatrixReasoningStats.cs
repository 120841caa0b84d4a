/*
 * Builds the instruction, results and end screens for the matrix reasoning task by rebuilding a
 * container of generated Text objects on each call. DisplayInstructions picks title, body lines,
 * example image and button label from the engine's configuration according to the stage. For
 * Practice and Assessment it locks the continue button and releases it one second later through a
 * coroutine. DisplayStats and DisplayEnd replace the body with a summary. The continue button is
 * wired once in Awake to Play, which hides this panel and hands control back to the engine.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Cognitive.MatrixReasoning
{
    public class MatrixReasoningStats : MonoBehaviour
    {
        /// <summary>
        /// Source of every localized string, the task and block durations, trial and block counts
        /// and the example sprites; it also receives Play when the panel closes.
        /// </summary>
        [Header("Engine References")]
        [SerializeField]
        MatrixReasoningEngine engine;

        [Header("UI Elements")]
        [SerializeField]
        Text statsTitleField;
        [SerializeField]
        GameObject statsTextArea;

        /// <summary>
        /// Assigned to each generated Text, because a Text created from code has no font of its
        /// own.
        /// </summary>
        [SerializeField]
        Font textFont;

        [Header("Buttons")]
        [SerializeField]
        Button continueButton;

        /// <summary>
        /// One shared example image: the tutorial stages that call CreateExampleImage show it with
        /// a new sprite, Practice and Assessment hide it, and the other stages leave it as it was.
        /// </summary>
        [SerializeField]
        Image image;

        /// <summary>
        /// Rich-text markup used as the Tutorial_1 title and substituted for {S} in the finished
        /// text.
        /// </summary>
        const string taskTitle = "<b><color=#ffb511>QR</color><color=#1295d8>MRT</color></b>";

        void Awake()
        {
            // Registered once here, so repeated Display calls never stack extra listeners on the
            // button.
            continueButton.onClick.AddListener(Play);
        }
        /// <summary>
        /// Each case fills the title, builds body lines under statsTextArea and sets the button
        /// label; remedial only changes the first Practice line.
        /// </summary>
        public void DisplayInstructions(MatrixReasoningEngine.Stage stage, bool remedial)
        {
            // Destroy is deferred to the end of the frame, so the old children still exist while
            // the new ones are added in this call.
            foreach (Transform t in statsTextArea.transform) GameObject.Destroy(t.gameObject);

            var textOutline = statsTitleField.GetComponent<Outline>();
            if (textOutline != null) 
            {
                // The outline appears only with the Tutorial_1 title and is switched off for every
                // other stage.
                textOutline.enabled = stage == MatrixReasoningEngine.Stage.Tutorial_1;
            }


            switch (stage)
            {
                case MatrixReasoningEngine.Stage.Tutorial_1:
                    statsTitleField.text = taskTitle;
                    GameObject newTextArea = new GameObject("TextArea");
                    var newTextObject = newTextArea.AddComponent<Text>();
                    // {T} gets the task duration formatted with "#.##": 12.345 becomes "12.35",
                    // and 0.75 becomes ".75" because "#" drops the leading zero.
                    newTextObject.text = "\n" + engine.Configuration.EstimatedTime.Replace("{T}", engine.GetTaskDuration().ToString("#.##"));
                    newTextObject.font = textFont;
                    newTextObject.alignment = TextAnchor.MiddleCenter;
                    newTextObject.fontSize = 60;
                    // SetParent keeps world position by default, which can change the local scale,
                    // so the scale is reset to 1 on the next line.
                    newTextArea.transform.SetParent(statsTextArea.transform);
                    newTextArea.transform.localScale = new Vector3(1,1,1);

                    // The button text lives in a child Text of the button, not on the Button
                    // itself.
                    continueButton.GetComponentInChildren<Text>().text = engine.Configuration.BeginButton;
                    break;
                case MatrixReasoningEngine.Stage.Tutorial_2:
                    statsTitleField.text = engine.Configuration.InstructionsTitle;
                    // Three separate Text objects, one per instruction line, parented in order so
                    // each line becomes its own sibling under the container.
                    GameObject[] areas = new GameObject[3];

                    var textObject = new GameObject("TextArea" + 0);
                    var text0 = textObject.AddComponent<Text>();
                    // Only the first line gets a leading newline, giving space below the title.
                    text0.text = "\n" + engine.Configuration.InstructionsLine1 + "\n";
                    text0.font = textFont;
                    text0.alignment = TextAnchor.MiddleCenter;
                    text0.fontSize = 60;
                    areas[0] = textObject;

                    areas[1] = new GameObject("TextArea" + 1);
                    var text1 = areas[1].AddComponent<Text>();
                    text1.text = engine.Configuration.InstructionsLine2 + "\n";
                    text1.font = textFont;
                    text1.alignment = TextAnchor.MiddleCenter;
                    text1.fontSize = 60;

                    areas[2] = new GameObject("TextArea" + 2);
                    var text2 = areas[2].AddComponent<Text>();
                    text2.text = engine.Configuration.InstructionsLine3 + "";
                    text2.font = textFont;
                    text2.alignment = TextAnchor.MiddleCenter;
                    text2.fontSize = 60;

                    // Sibling order follows the order of these SetParent calls, so the lines
                    // appear as 0, 1, 2.
                    areas[0].transform.SetParent(statsTextArea.transform);
                    areas[1].transform.SetParent(statsTextArea.transform);
                    areas[2].transform.SetParent(statsTextArea.transform);

                    areas[0].transform.localScale = new Vector3(1, 1, 1);
                    areas[1].transform.localScale = new Vector3(1, 1, 1);
                    areas[2].transform.localScale = new Vector3(1, 1, 1);

                    continueButton.GetComponentInChildren<Text>().text = engine.Configuration.NextButton;
                    break;
                // Tutorials 3 to 6 show only the title and the stage's example sprite; the body
                // container stays empty after the clear above.
                case MatrixReasoningEngine.Stage.Tutorial_3:
                    statsTitleField.text = engine.Configuration.InstructionsTitle;
                    GameObject[] imageAreas = new GameObject[3];

                    imageAreas[2] = new GameObject("ImageArea");
                    CreateExampleImage(stage, imageAreas[2].transform);
                    continueButton.GetComponentInChildren<Text>().text = engine.Configuration.NextButton;
                    break;
                // The button label is not set here, so it keeps the text from the last stage that
                // set it.
                case MatrixReasoningEngine.Stage.Tutorial_4:
                    statsTitleField.text = engine.Configuration.InstructionsTitle;
                    imageAreas = new GameObject[3];

                    imageAreas[2] = new GameObject("ImageArea");
                    CreateExampleImage(stage, imageAreas[2].transform);
                    break;
                case MatrixReasoningEngine.Stage.Tutorial_5:
                    statsTitleField.text = engine.Configuration.InstructionsTitle;

                    imageAreas = new GameObject[3];

                    imageAreas[2] = new GameObject("ImageArea");
                    CreateExampleImage(stage, imageAreas[2].transform);
                    continueButton.GetComponentInChildren<Text>().text = engine.Configuration.NextButton;
                    break;
                case MatrixReasoningEngine.Stage.Tutorial_6:
                    statsTitleField.text = engine.Configuration.InstructionsTitle;
                    imageAreas = new GameObject[3];

                    imageAreas[2] = new GameObject("ImageArea");
                    CreateExampleImage(stage, imageAreas[2].transform);
                    continueButton.GetComponentInChildren<Text>().text = engine.Configuration.NextButton;
                    break;
                case MatrixReasoningEngine.Stage.Practice:
                    // The example image is hidden because this stage shows only text.
                    image.gameObject.SetActive(false);
                    statsTitleField.text = engine.Configuration.InstructionsTitle;
                    var textareas = new GameObject[4];
                    // A remedial pass swaps the opening line for PracticeText2, without the
                    // leading newline; the remaining three lines are the same in both cases.
                    if (!remedial)
                    {
                        textareas[0] = new GameObject("TextArea0");
                        var textPart1 = textareas[0].AddComponent<Text>();
                        textPart1.text = "\n" + engine.Configuration.PracticeText1 + "\n";
                        textPart1.font = textFont;
                        textPart1.alignment = TextAnchor.MiddleCenter;
                        textPart1.fontSize = 60;
                    }
                    else
                    {
                        textareas[0] = new GameObject("TextArea0");
                        var textPart0 = textareas[0].AddComponent<Text>();
                        textPart0.text = engine.Configuration.PracticeText2 + "\n";
                        textPart0.font = textFont;
                        textPart0.alignment = TextAnchor.MiddleCenter;
                        textPart0.fontSize = 60;
                    }

                    textareas[1] = new GameObject("TextArea1");
                    var textPart2 = textareas[1].AddComponent<Text>();
                    textPart2.text = engine.Configuration.PracticeText3 + "\n";
                    textPart2.font = textFont;
                    textPart2.alignment = TextAnchor.MiddleCenter;
                    textPart2.fontSize = 60;

                    textareas[2] = new GameObject("TextArea2");
                    var textPart3 = textareas[2].AddComponent<Text>();
                    textPart3.text = engine.Configuration.PracticeText4 + "\n";
                    textPart3.font = textFont;
                    textPart3.alignment = TextAnchor.MiddleCenter;
                    textPart3.fontSize = 60;

                    textareas[3] = new GameObject("TextArea3");
                    var textPart4 = textareas[3].AddComponent<Text>();
                    textPart4.text = engine.Configuration.PracticeText5;
                    textPart4.font = textFont;
                    textPart4.alignment = TextAnchor.MiddleCenter;
                    textPart4.fontSize = 60;

                    textareas[0].transform.SetParent(statsTextArea.transform);
                    textareas[1].transform.SetParent(statsTextArea.transform);
                    textareas[2].transform.SetParent(statsTextArea.transform);
                    textareas[3].transform.SetParent(statsTextArea.transform);

                    textareas[0].transform.localScale = new Vector3(1, 1, 1);
                    textareas[1].transform.localScale = new Vector3(1, 1, 1);
                    textareas[2].transform.localScale = new Vector3(1, 1, 1);
                    textareas[3].transform.localScale = new Vector3(1, 1, 1);

                    continueButton.GetComponentInChildren<Text>().text = engine.Configuration.BeginPracticeButton;

                    // Locked here and released after one second by TimedPlayButtonRelease, started
                    // at the end of this method.
                    continueButton.interactable = false;
                    break;
                case MatrixReasoningEngine.Stage.Assessment:
                    image.gameObject.SetActive(false);
                    statsTitleField.text = engine.Configuration.InstructionsTitle;
                    textareas = new GameObject[6];

                    textareas[0] = new GameObject("TextArea0");
                    var text = textareas[0].AddComponent<Text>();
                    text.text = "\n" + engine.Configuration.AssessmentText1 + "\n";
                    text.font = textFont;
                    text.alignment = TextAnchor.MiddleCenter;
                    text.fontSize = 60;

                    textareas[1] = new GameObject("TextArea1");
                    text = textareas[1].AddComponent<Text>();

                    // Handle block-based instruction text
                    if (engine.IsBlockBasedMode())
                    {
                        // In block mode {N} is filled with the trial count per block, while
                        // outside block mode the same call fills {N} in AssessmentText2.
                        int numberOfBlocks = engine.GetNumberOfBlocks();
                        int trialsPerBlock = engine.GetNumberOfTrials();

                        string blockTimeText = "";
                        // Only blocks with a positive duration are kept, so untimed blocks do not
                        // affect the same-time or range message.
                        List<double> blockTimes = new List<double>();
                        
                        // Collect all block times
                        for (int i = 0; i < numberOfBlocks; i++)
                        {
                            double blockTime = engine.GetBlockDuration(i);
                            if (blockTime > 0) 
                            {
                                blockTimes.Add(blockTime);
                            }
                        }
                        
                        // With no positive block time, no time sentence is shown and only the
                        // block and trial counts appear.
                        if (blockTimes.Count > 0)
                        {
                            // Check if all block times are the same (within small tolerance)
                            bool allTimesSame = blockTimes.TrueForAll(t => Math.Abs(t - blockTimes[0]) < 0.01);
                            
                            // Times within 0.01 of the first one count as equal: 5.0 and 5.004
                            // show as a single time "5", while 5.0 and 7.5 give a range.
                            if (allTimesSame)
                            {
                                // "0.#" keeps at most one decimal: 12.34 shows as "12.3" and 12.0
                                // as "12".
                                blockTimeText = engine.Configuration.BlockModeTimeSame.Replace("{T}", blockTimes[0].ToString("0.#"));
                            }
                            else
                            {
                                // Min and max are taken over positive durations only, e.g. blocks
                                // of 3, 0 and 4.5 give "3" to "4.5".
                                double shortestTime = Enumerable.Min(blockTimes);
                                double longestTime = Enumerable.Max(blockTimes);
                                blockTimeText = engine.Configuration.BlockModeTimeRange
                                    .Replace("{MIN}", shortestTime.ToString("0.#"))
                                    .Replace("{MAX}", longestTime.ToString("0.#"));
                            }
                            
                            // {B} is the number of blocks and {N} the trials per block; the time
                            // sentence goes on its own line below.
                            text.text = engine.Configuration.BlockModeText1
                                .Replace("{B}", numberOfBlocks.ToString())
                                .Replace("{N}", trialsPerBlock.ToString()) + "\n" + 
                                blockTimeText + "\n";
                        }
                        else
                        {
                            text.text = engine.Configuration.BlockModeText1
                                .Replace("{B}", numberOfBlocks.ToString())
                                .Replace("{N}", trialsPerBlock.ToString()) + "\n";
                        }
                    }
                    else
                    {
                        // The newline is appended before Replace, which leaves it untouched since
                        // it holds no placeholder.
                        text.text = (engine.Configuration.AssessmentText2 + "\n")
                        .Replace("{N}", engine.GetNumberOfTrials().ToString())
                        .Replace("{T}", engine.GetTaskDuration().ToString("#.##"));
                    }

                    text.font = textFont;
                    text.alignment = TextAnchor.MiddleCenter;
                    text.fontSize = 60;

                    textareas[2] = new GameObject("TextArea2");
                    text = textareas[2].AddComponent<Text>();
                    
                    // Use block-specific timer text in block mode
                    if (engine.IsBlockBasedMode())
                    {
                        // Block mode uses its own timer, navigation and submit wording in place of
                        // AssessmentText3, 5 and 6.
                        text.text = engine.Configuration.BlockModeTimerText + "\n";
                    }
                    else
                    {
                        text.text = engine.Configuration.AssessmentText3 + "\n";
                    }
                    
                    text.font = textFont;
                    text.alignment = TextAnchor.MiddleCenter;
                    text.fontSize = 60;

                    textareas[3] = new GameObject("TextArea3");
                    text = textareas[3].AddComponent<Text>();
                    
                    // The same in both modes.
                    text.text = engine.Configuration.AssessmentText4 + "\n";
                    text.font = textFont;
                    text.alignment = TextAnchor.MiddleCenter;
                    text.fontSize = 60;

                    textareas[4] = new GameObject("TextArea4");
                    text = textareas[4].AddComponent<Text>();
                    
                    // Use block-specific navigation text in block mode
                    if (engine.IsBlockBasedMode())
                    {
                        text.text = engine.Configuration.BlockModeNavigationText + "\n";
                    }
                    else
                    {
                        text.text = engine.Configuration.AssessmentText5 + "\n";
                    }
                    
                    text.font = textFont;
                    text.alignment = TextAnchor.MiddleCenter;
                    text.fontSize = 60;

                    textareas[5] = new GameObject("TextArea5");
                    text = textareas[5].AddComponent<Text>();
                    
                    // Use block-specific submit text in block mode
                    if (engine.IsBlockBasedMode())
                    {
                        text.text = engine.Configuration.BlockModeSubmitText;
                    }
                    else
                    {
                        text.text = engine.Configuration.AssessmentText6;
                    }
                    
                    text.font = textFont;
                    text.alignment = TextAnchor.MiddleCenter;
                    text.fontSize = 60;

                    textareas[0].transform.SetParent(statsTextArea.transform);
                    textareas[1].transform.SetParent(statsTextArea.transform);
                    textareas[2].transform.SetParent(statsTextArea.transform);
                    textareas[3].transform.SetParent(statsTextArea.transform);
                    textareas[4].transform.SetParent(statsTextArea.transform);
                    textareas[5].transform.SetParent(statsTextArea.transform);

                    textareas[0].transform.localScale = new Vector3(1, 1, 1);
                    textareas[1].transform.localScale = new Vector3(1, 1, 1);
                    textareas[2].transform.localScale = new Vector3(1, 1, 1);
                    textareas[3].transform.localScale = new Vector3(1, 1, 1);
                    textareas[4].transform.localScale = new Vector3(1, 1, 1);
                    textareas[5].transform.localScale = new Vector3(1, 1, 1);

                    // Locked like in Practice, so the one-second release applies to both stages.
                    continueButton.GetComponentInChildren<Text>().text = engine.Configuration.BeginTestButton;

                    continueButton.interactable = false;
                    break;
                default:
                    // Unknown stages only log; the panel and button are still shown below with
                    // whatever content was cleared or left.
                    Debug.LogError(string.Format("TaskState unsupported: {0}", stage));
                    break;
            }

            // The panel must be active before StartCoroutine, as Unity does not start coroutines
            // on an inactive GameObject.
            gameObject.SetActive(true);
            // Any stage that left the button locked, not only Practice and Assessment, gets the
            // timed release.
            if (!continueButton.interactable)
                StartCoroutine(TimedPlayButtonRelease());

            continueButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows the shared image with the engine's sprite for this stage and returns that image's
        /// GameObject.
        /// </summary>
        GameObject CreateExampleImage(MatrixReasoningEngine.Stage stage, Transform parent)
        {
            var imageObject = new GameObject("ExampleImage", typeof(RectTransform));
            // Reactivated because Practice or Assessment may have hidden it on an earlier call.
            image.gameObject.SetActive(true);
            image.sprite = engine.GetExampleImage(stage);
            return image.gameObject;
        }

        /// <summary>
        /// Replaces the body with a single Text holding the finished message and the three counts.
        /// </summary>
        public void DisplayStats(int hits, int misses, int noResponses)
        {
            foreach (Transform t in statsTextArea.transform) GameObject.Destroy(t.gameObject);

            statsTitleField.text = engine.Configuration.FinishedTitle;
            var go = new GameObject("TextArea");
            var text1 = go.AddComponent<Text>();
            text1.font = textFont;
            text1.alignment = TextAnchor.MiddleCenter;
            text1.fontSize = 60;
            // For 8 hits, 2 misses and 1 no-response this yields the finished text, a blank line,
            // "<hits label>: 8", a blank line, then "<misses label>: 2" and "<no response label>:
            // 1" on consecutive lines.
            text1.text = "\n" + engine.Configuration.FinishedText.Replace("{S}", taskTitle) + "\n" +
                $"\n{engine.Configuration.StatsHits}: {hits}\n\n" +
                $"{engine.Configuration.StatsMisses}: {misses}\n" +
                $"{engine.Configuration.StatsNoResponse}: {noResponses}";
            go.transform.SetParent(statsTextArea.transform);
            go.transform.localScale = new Vector3(1, 1, 1);

            gameObject.SetActive(true);
            continueButton.gameObject.SetActive(true);
            continueButton.GetComponentInChildren<Text>().text = engine.Configuration.ContinueButton;
        }

        /// <summary>
        /// Same as DisplayStats but without the counts, for endings that report no scores.
        /// </summary>
        public void DisplayEnd()
        {
            foreach (Transform t in statsTextArea.transform) GameObject.Destroy(t.gameObject);

            statsTitleField.text = engine.Configuration.FinishedTitle;
            var go = new GameObject("TextArea");
            var text1 = go.AddComponent<Text>();
            text1.font = textFont;
            text1.alignment = TextAnchor.MiddleCenter;
            text1.fontSize = 60;
            // Only the finished text with the task title in place of {S}.
            text1.text = "\n" + engine.Configuration.FinishedText.Replace("{S}", taskTitle);
            go.transform.SetParent(statsTextArea.transform);
            go.transform.localScale = new Vector3(1, 1, 1);

            gameObject.SetActive(true);
            continueButton.gameObject.SetActive(true);
            continueButton.GetComponentInChildren<Text>().text = engine.Configuration.ContinueButton;
        }

        /// <summary>
        /// Runs from the continue button; hiding the panel also stops any coroutine still running
        /// on it.
        /// </summary>
        public void Play()
        {
            gameObject.SetActive(false);
            // Control returns to the engine, which decides what the next stage shows.
            engine.Play();
        }

        /// <summary>
        /// Gives a one-second pause before the locked continue button can be pressed.
        /// </summary>
        IEnumerator TimedPlayButtonRelease()
        {
            yield return new WaitForSeconds(1f);
            continueButton.interactable = true;
        }
    }
}
