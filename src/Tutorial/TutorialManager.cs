/*
 * Runs a scripted tutorial on top of a GameManager. Initialize builds the map of event names,
 * calls the overridable LoadJson (which only logs here, so subclasses fill tutorialSteps), wires
 * the skip button and sets the index to -1. Each tutorial step sets skip visibility, input locking
 * and pausing, then walks through its Steps. Each Step types out its texts character by character,
 * fires its named events and advances on mouse clicks. When the last tutorial step finishes, or
 * the tutorial is skipped, the current task is aborted immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GamifiedTask;
using TaskPattern;
using System.Collections;

namespace Tutorial
{
    [RequireComponent(typeof(GameManager))]
    public class TutorialManager : MonoBehaviour
    {
        [Header("Tutorial Manager")]
        [SerializeField]
        Button skipTutorialButton;
        [SerializeField]
        GameObject tutoTextContainer;
        [SerializeField]
        TextMeshProUGUI tutoText;
        [SerializeField]
        GameObject[] highlightObjects;

        protected TutorialStep[] tutorialSteps;
        protected TutorialStep currentTutorialStep;
        /// <summary>
        /// Null means no Step is active, and Update then ignores clicks.
        /// </summary>
        Step currentStep;

        Coroutine textDisplayCoroutine;
        int textIndex;
        int stepIndex;
        protected int tutorialStepIndex;

        protected GameManager gameManager;
        protected Dictionary<string, Action> functionMap;

        public virtual void Initialize(string json, GameManager gameManager){
            Debug.Log("Tutorial Initialize");
            InitFunctionMap();
            this.gameManager = gameManager;
            LoadJson(json);
            skipTutorialButton.onClick.AddListener(SkipTutorial);
            // Set to -1 so that the first PresentNextTutorialStep call increments it to 0.
            tutorialStepIndex = -1;
        }

        protected virtual void LoadJson(string json){
            Debug.Log("Tutorial LoadJson");
        }

        public virtual void PresentCurrentTutorialStep(){
            Debug.Log("Tutorial PresentCurrentTutorialStep");
            skipTutorialButton.gameObject.SetActive(currentTutorialStep.allowSkip);
            // autoPlay locks input and pauseTask pauses the game, and both are applied again each
            // time the step is presented.
            gameManager.LockInput(currentTutorialStep.autoPlay);
            gameManager.Pause(currentTutorialStep.pauseTask);
            if(currentTutorialStep.autoPlay){
                Debug.Log("Tutorial Lock Inputs");
            }
            if(currentTutorialStep.pauseTask){
                Debug.Log("Tutorial Pause the game");
            }
            // Set to -1 so that PresentNextStep starts at Step 0.
            stepIndex = -1;
            PresentNextStep();
        }
        
        public virtual void PresentNextTutorialStep(){
            tutorialStepIndex++;
            Debug.Log("Tutorial PresentNextTutorialStep " + tutorialStepIndex + "/" + tutorialSteps.Length);
            // Running past the last tutorial step ends the tutorial as completed, not skipped.
            if(tutorialStepIndex>=tutorialSteps.Length){
                TutorialDone(false);
                return;
            }
            currentTutorialStep = tutorialSteps[tutorialStepIndex];
            PresentCurrentTutorialStep();
        }

        public virtual void CurrentTutorialStepDone(bool result){
            Debug.Log("Tutorial CurrentTutorialStepDone " + result);
            // A failed step with repeatOnFail set replays from its first Step; a failed step
            // without the flag still moves on.
            if(currentTutorialStep.repeatOnFail && !result){
                PresentCurrentTutorialStep();
                return;
            }
            PresentNextTutorialStep();
        }

        public void PresentCurrentStep(){
            Debug.Log("Tutorial PresentCurrentStep");
            // Highlights are cleared before the new Step's events run, so only that Step's
            // HighlightElement events stay lit.
            HideHighlightedElements();
            textIndex = 0;
            PresentText();
            //handle extra events
            foreach (string s in currentStep.events){
                CallFunctionByName(s);
            }
        }
        
        public void PresentNextStep(){
            stepIndex++;
            Debug.Log("Tutorial PresentNextStep " + stepIndex + "/" + currentTutorialStep.steps.Length);
            // After the last Step, the text box and highlights are hidden. The base
            // CurrentStepDone only clears currentStep, so moving to the next tutorial step needs a
            // call to CurrentTutorialStepDone.
            if(stepIndex>=currentTutorialStep.steps.Length){
                tutoTextContainer.gameObject.SetActive(false);
                HideHighlightedElements();
                CurrentStepDone();
                return;
            }
            currentStep = currentTutorialStep.steps[stepIndex];
            PresentCurrentStep();
        }

        public virtual void CurrentStepDone(){
            Debug.Log("Tutorial CurrentStepDone");
            currentStep = null;
        }

        void PresentText(){
            Debug.Log("Tutorial PresentText");
            // With no texts, nothing is shown. The first click then makes textIndex 1, which is
            // not below 0, so play moves to the next Step.
            if (currentStep.texts.Count > 0){
                tutoTextContainer.SetActive(true);
                // "###" in the text is replaced with the GameManager's input string.
                tutoText.text = currentStep.texts[textIndex].Replace("###", gameManager.GetInputString());
                // The text starts fully hidden, and DisplayCharacters reveals it.
                tutoText.maxVisibleCharacters = 0;
                textDisplayCoroutine = StartCoroutine(DisplayCharacters());
            }
        }

        protected virtual void Update(){
            if(currentStep == null){
                return;
            }
            // A click while the text is typing shows it all at once; the next click advances. With
            // 2 texts: a click during typing reveals the first text, the next click shows text 2,
            // and the one after that reaches index 2 and moves to the next Step.
            if (Input.GetMouseButtonDown(0)){
                if(textDisplayCoroutine!=null){
                    StopCoroutine(textDisplayCoroutine);
                    textDisplayCoroutine = null;
                    tutoText.maxVisibleCharacters = tutoText.text.Length;
                    return;
                }
                textIndex++;
                if(textIndex>=currentStep.texts.Count){
                    PresentNextStep();
                    return;
                }
                PresentText();
            }
        }

        protected virtual void OnDisable(){
            StopAllCoroutines();
        }

        IEnumerator DisplayCharacters() {
            int total = tutoText.text.Length;
            int counter = 0;
            // The counter runs from 0 to total inclusive, 0.05 seconds apart, so 20 characters
            // take 21 updates, about 1.05 seconds.
            while (counter <= total)
            {
                tutoText.maxVisibleCharacters = counter;
                yield return new WaitForSeconds(0.05f);
                counter += 1;
            }
            // Cleared at the end, so the next click advances instead of only finishing the text.
            textDisplayCoroutine = null;
        }

        public virtual void TutorialDone(bool skipped = false){
            Debug.Log("Tutorial TutorialDone " + skipped);
            string reason = skipped ? "Skipped tutorial" : "Tutorial done";
            // Finishing and skipping both end the tutorial by aborting the current task
            // immediately; only the reason text differs.
            gameManager.AbortCurrentTask(new AbortRequest
            {
                reason = reason,
                requestType = AbortRequestType.Immediately,
            });
        }

        public virtual void SkipTutorial(){
            Debug.Log("Tutorial SkipTutorial");
            TutorialDone(true);
        }

        protected virtual void InitFunctionMap(){
            // Names are numbered from 1 and indices from 0: "HighlightElement1" lights
            // highlightObjects[0].
            this.functionMap = new()
            {
                {"HighlightElement1", () => HighlightElement(0)},
                {"HighlightElement2", () => HighlightElement(1)},
                {"HighlightElement3", () => HighlightElement(2)},
                {"HighlightElement4", () => HighlightElement(3)},
                {"HighlightElement5", () => HighlightElement(4)},
                {"HighlightElement6", () => HighlightElement(5)},
                {"HighlightElement7", () => HighlightElement(6)},
                {"HighlightElement8", () => HighlightElement(7)},
                {"HighlightElement9", () => HighlightElement(8)},
                {"HighlightElement10", () => HighlightElement(9)},
                {"PresentStimulus", () => PresentStimulus()}
            };
        }

        private void CallFunctionByName(string methodName)
        {
            // An unknown event name is logged as an error and skipped, not thrown.
            if (functionMap.TryGetValue(methodName, out Action method))
            {
                method();
            }
            else
            {
                Debug.LogError($"Method {methodName} not found in dictionary!");
            }
        }
        
        void HighlightElement(int n){
            // Indices outside highlightObjects are ignored. For example, HighlightElement10 does
            // nothing when only 4 objects are assigned.
            if(n<0){
                return;
            }
            if(n>=highlightObjects.Length){
                return;
            }
            highlightObjects[n].SetActive(true);
        }

        void HideHighlightedElements(){
            foreach (GameObject o in highlightObjects){
                o.SetActive(false);
            }
        }

        /// <summary>
        /// Does nothing here; a subclass can override it to react to the "PresentStimulus" event.
        /// </summary>
        protected virtual void PresentStimulus(){
        }

    }

    /// <summary>
    /// One tutorial section: flags for input lock, repeat on failure, skipping and pausing, plus
    /// its ordered Steps.
    /// </summary>
    [Serializable]
    public class TutorialStep {
        public bool autoPlay;
        public bool repeatOnFail;
        public bool allowSkip;
        public bool pauseTask;
        public Step[] steps;
    }

    [Serializable]
    public class Step {
        public List<string> texts;
        public List<string> events;
        public float delayBeforeNextStep;
    }
}
