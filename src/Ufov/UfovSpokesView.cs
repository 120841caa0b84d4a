/*
 * Builds and drives the eight spokes that radiate from the center of the stimulus display, each
 * carrying three slots for distractors or the target. The spokes are created once, on the first
 * present, from prefabs and sizes in the shared item config, and kept in a list whose order gives
 * each spoke's index. The stimulus view then calls the public methods to show or hide spokes,
 * slots, the target and the selectable lines. Line taps come back through TappedLine, which
 * reports the spoke's list index once to the stored callback. Feedback methods take that same
 * index, with -1 meaning no spoke.
 */
using System;
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace Ufov
{
    public class UfovSpokesView : GeneralTaskView
    {
        /// <summary>
        /// Spoke order matches creation order, so an index here is the spoke number used by
        /// targetSpokeNumber, the line callback and the feedback methods.
        /// </summary>
        private List<UfovSpoke> _spokes;
        /// <summary>
        /// Set only while lines are selectable; cleared on dismissal or after the first tap so a
        /// selection is reported at most once.
        /// </summary>
        private Action<int> _selectedLineCallback;

        private UfovStimRespSharedElements _elements => Elements as UfovStimRespSharedElements;
        private UfovSpokesViewConfig _config => Config as UfovSpokesViewConfig;

        /// <summary>
        /// Building spokes needs both Config and Elements, so configuration and SetElements must
        /// come before presenting.
        /// </summary>
        protected override void PreparePresent()
        {
            CreateSpokes();
        }

        protected override bool DoPresent()
        {
            _elements.spokesContainer.gameObject.SetActive(true);
            return false;
        }

        /// <summary>
        /// Hides each spoke's own contents first, then the container that holds them all.
        /// </summary>
        protected override bool DoDismiss()
        {
            foreach (var spoke in _spokes)
            {
                spoke.Dismiss(null);
            }
            _elements.spokesContainer.gameObject.SetActive(false);
            return false;
        }

        public void PresentSpokes()
        {
            _elements.spokesContainer.gameObject.SetActive(true);
            foreach (var spoke in _spokes)
            {
                spoke.Present(null);
            }
        }

        public void DismissSpokes()
        {
            foreach (var spoke in _spokes)
            {
                spoke.Dismiss(null);
            }
            _elements.spokesContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Re-shows the container before showing slots because a dismissal may have hidden it;
        /// spokes themselves are not presented here.
        /// </summary>
        public void PresentBoxes()
        {
            _elements.spokesContainer.gameObject.SetActive(true);
            foreach (var spoke in _spokes)
            {
                spoke.PresentSlots();
            }
        }

        /// <summary>
        /// Only hides slots; the container and spoke graphics stay as they are.
        /// </summary>
        public void DismissBoxes()
        {
            foreach (var spoke in _spokes)
            {
                spoke.DismissSlots();
            }
        }

        public void ToggleSpokes(bool toggle){
            _elements.spokesContainer.gameObject.SetActive(toggle);
        }

        /// <summary>
        /// Acts only when toggled on: hides every slot box and then re-shows just the target slot;
        /// passing false leaves everything unchanged.
        /// </summary>
        public void EnableStarPractice(bool toggle){
            if (toggle) {
                _elements.spokesContainer.gameObject.SetActive(toggle);
                DismissBoxes();
                PresentTarget();
            }
        }

        /// <summary>
        /// targetSpokeNumber indexes the spoke list (0 to 7) and targetSlotNumber is passed to that
        /// spoke; an index of 8 or more throws.
        /// </summary>
        public void PresentTarget()
        {
            _spokes[_config.itemConfig.targetSpokeNumber].PresentTarget( _config.itemConfig.targetSlotNumber);
        }

        public void DismissTarget()
        {
            _spokes[_config.itemConfig.targetSpokeNumber].DismissTarget(_config.itemConfig.targetSlotNumber);
        }

        /// <summary>
        /// Without a button, no callback is stored and no spoke shows a line, so no selection can
        /// be reported.
        /// </summary>
        public void PresentLines(bool withButton, Action<int> selectedLineCallback)
        {
            if (!withButton)
                return;

            _selectedLineCallback = selectedLineCallback;
            foreach (var spoke in _spokes)
            {
                spoke.PresentLine(TappedLine);
            }
        }

        public void DismissLines()
        {
            _selectedLineCallback = null;
            foreach (var spoke in _spokes)
            {
                spoke.DismissLine();
            }
        }

        private void DisableLineButtons()
        {
            foreach (var spoke in _spokes)
            {
                spoke.DisableLineButton();
            }
        }

        /// <summary>
        /// Disables every line button and clears the stored callback before invoking it, so later
        /// taps or re-entry cannot report a second selection; the index comes from the sender's
        /// position in the list.
        /// </summary>
        private void TappedLine(UfovSpoke sender)
        {
            DisableLineButtons();
            var callback = _selectedLineCallback;
            _selectedLineCallback = null;
            if (callback == null)
                return;
            callback(_spokes.IndexOf(sender));
        }

        /// <summary>
        /// A spoke number of -1 stands for no selection and is skipped.
        /// </summary>
        public void ShowFeedbackRegistered(int spokeNumber){
            if (spokeNumber != -1){
                _spokes[spokeNumber].SetFeedbackSprite(_config.itemConfig.responseRegisteredSprite);
            }
        }

        /// <summary>
        /// Passes the response-registered sprite to the spoke, mirroring ShowFeedbackRegistered.
        /// </summary>
        public void HideFeedback(int spokeNumber){
            if (spokeNumber != -1){
                _spokes[spokeNumber].HideFeedback(_config.itemConfig.responseRegisteredSprite);
            }
        }

        /// <summary>
        /// Picks the correct or incorrect sprite for the chosen spoke; -1 shows nothing.
        /// </summary>
        public void ShowFeedbackCorrect(int spokeNumber, bool isCorrect){
            UnityEngine.Debug.Log(spokeNumber);
            if (spokeNumber != -1){
                var thisSpoke = _spokes[spokeNumber];
                var sprite = isCorrect ? _config.itemConfig.correctSprite : _config.itemConfig.incorrectSprite;
                thisSpoke.SetFeedbackSprite(sprite);
            }
        }

        /// <summary>
        /// Runs only once per view: if spokes already exist, later calls keep them with the sizes
        /// and eccentricities from the first configuration.
        /// </summary>
        private void CreateSpokes(){
            if (_spokes != null){
                return;
            }

            _elements.spokesContainer.gameObject.SetActive(true);

            // Eight spokes spaced -45 degrees apart (−360/8), starting at 270, so the angles run
            // 270, 225, 180 and so on down to -45.
            int spokesCount = 8;
            float firstOffset = 270f;
            float spokeOffset = -360f / spokesCount;
            // The three eccentricities, in pixels, are passed to every spoke as the positions of
            // its three slots.
            float[] distArray = {_config.itemConfig.distractor1EccentricityPixels, 
                                _config.itemConfig.distractor2EccentricityPixels, 
                                _config.itemConfig.distractor3EccentricityPixels};

            Debug.Log(string.Format("{0}, {1}, {2}", distArray[0], distArray[1], distArray[2]));

            _spokes = new List<UfovSpoke>();

            // Each pass clones a spoke, parents and rotates it, configures it, then steps the
            // angle by -45 degrees.
            for (int i = 0; i < spokesCount; i++){
                // create spoke elements
                var spokeElements = UnityEngine.Object.Instantiate(_elements.spokePrefab, Vector3.zero, Quaternion.identity);
                // Receives the angle before this spoke is rotated, so the feedback gets the
                // opposite angle.
                ConfigureSpokeElements(spokeElements, firstOffset);
                
                // set container up
                spokeElements.transform.SetParent(_elements.spokesContainer);
                // SetParent keeps the world placement, so position, scale and rotation are reset
                // afterwards to sit at the container's center at unit scale.
                var spokeRect = spokeElements.transform as RectTransform;
                spokeRect.anchoredPosition = Vector2.zero;
                spokeRect.localScale = Vector3.one;
                spokeRect.localEulerAngles = new Vector3(0, 0, firstOffset);

                var spoke = new UfovSpoke();
                spoke.SetElements(spokeElements);
                // The slot rotation adds i*90 + 180 to the spoke angle; for spoke 1 that is 225 +
                // 90 + 180 = 495 degrees.
                spoke.Configure(new UfovSpokeConfig()
                {
                    numSlots = 3, 
                    firstSlotOffset = 170f, 
                    slotSpacing = 100f, 
                    offsetArray = distArray, 
                    distractorSize =  _config.itemConfig.distractorSizePixels,
                    targetSize = _config.itemConfig.targetSizePixels,
                    rotation = new Vector3(0f, 0f, firstOffset + (i * 90.0f + 180.0f))
                });
                _spokes.Add(spoke);

                // iterate first spoke offset to next iteration
                firstOffset += spokeOffset;
            }
            // The container stays hidden until one of the present methods turns it back on.
            _elements.spokesContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Copies the item config's sprites and the shared slot prefab onto the cloned spoke.
        /// </summary>
        private void ConfigureSpokeElements(UfovSpokeElements spokeElements, float feedbackAngle){
            spokeElements.distractorSprite = _config.itemConfig.distractorSprite;
            spokeElements.targetSprite = _config.itemConfig.targetSprite;
            spokeElements.slotPrefab = _elements.slotPrefab;
            var spokeTransform = spokeElements.slotPrefab.transform;
            // Sets the feedback's world Z angle to the negative of the angle the spoke will be
            // rotated by; the spoke is still unrotated at this point.
            spokeElements.feedback.transform.eulerAngles = new Vector3(0f, 0f, -feedbackAngle);
        }
    }

    /// <summary>
    /// Carries the item config that supplies sizes, sprites and target position for the spokes.
    /// </summary>
    public class UfovSpokesViewConfig : ITaskViewConfig
    {
        public UfovItemConfig itemConfig;
    }
}
