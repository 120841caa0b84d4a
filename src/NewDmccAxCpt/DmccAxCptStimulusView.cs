/*
 * Stimulus view for one AX-CPT trial. The trial sequence drives it through ShowElement and
 * HideElement with string keys, which turn on or off the ITI display, cue letter, delay display,
 * colored border and probe letter. The cue and the probe share one letter element, and the border
 * and the probe share the box transform: ShowCue centers it, and ShowBorder and ShowProbe move it
 * up or down. Text, font and colors are read from the per-trial config at each show call, so
 * SetConfig must be called first.
 */
using CoreTP;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// A default stimulus view for an AX-CPT stimulus.
  /// <para>
  /// This stimulus view doesn't apply any default configuration. As such, the view
  /// must be properly configured during task construction so that it appears
  /// as expected during the trial.
  /// </para>
  /// </summary>
  public class DmccAxCptStimulusView : GeneralTaskView, ITaskTrialFeedback {

		#region private Members

			/// <summary>
			/// Typed view of the base Elements; the as-cast gives null if a different elements type
			/// was assigned.
			/// </summary>
			private new DmccAxCptStimulusViewElements _elements {
				get { return Elements as DmccAxCptStimulusViewElements; }
			}

			private new DmccAxCptStimulusViewConfig _config {
				get { return Config as DmccAxCptStimulusViewConfig; }
			}

		#endregion

		#region TaskView Members

			/// <summary>
			/// Starts every trial from an empty box: the container is turned on and then all five
			/// parts are hidden, so nothing left visible by the previous trial carries over.
			/// </summary>
			protected override bool DoPresent() {
				_elements.container.gameObject.SetActive(true);

				// Passing false hides the ITI display but still recolors its labels.
				ShowITI(false);
				HideCue();
				HideDelay();
				HideBorderAndProbe();

				// Always animate the presentation of the container.
				return false;
			}

			/// <summary>
			/// Keys must match the ones DmccAxCptTrialSequenceController uses exactly; unknown keys
			/// are ignored, and so is content.
			/// </summary>
			public override void ShowElement(string key, object content = null) {
				if (key == "ITI") { ShowITI(true); }
				else if (key == "Cue") { ShowCue(); }
				else if (key == "Delay") { ShowDelay(); }
				else if (key == "Border") { ShowBorder(); }
				else if (key == "Probe") { ShowProbe(); }
			}

			/// <summary>
			/// There is no separate hide for Border or Probe: the sequence hides both at once with
			/// the BorderAndProbe key. Other keys are ignored.
			/// </summary>
			public override void HideElement(string key) {
				if (key == "ITI") { ShowITI(false); }
				else if (key == "Cue") { HideCue(); }
				else if (key == "Delay") { HideDelay(); }
				else if (key == "BorderAndProbe") { HideBorderAndProbe(); }
			}

			protected override bool DoDismiss() {
				_elements.container.gameObject.SetActive(false);

				// Always animate the dissmissal of the view
				return false;
			}
		#endregion
		#region ITaskTrialFeedback Members

		  private System.Action<ITaskTrialFeedback> _timeoutFeedbackDone;

			/// <summary>
			/// The properties are cast but not read; feedback here only hides the border and the
			/// letter, then reports completion at once.
			/// </summary>
			public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, System.Action<ITaskTrialFeedback> done) {
				var feedbackProperties = properties as DmccAxCptFeedbackProperties;
				DoNormalFeedback(feedbackProperties, done);
			}

		  private void DoNormalFeedback(DmccAxCptFeedbackProperties feedbackProperties, System.Action<ITaskTrialFeedback> done) {
				_elements.outline.container.gameObject.SetActive(false);
				_elements.letter.container.gameObject.SetActive(false);

				// A null callback is allowed; otherwise the caller is told right away that
				// feedback is over.
				if (done != null) { done(this); }
			}

		  private void DoTimeoutFeedback(DmccAxCptFeedbackProperties feedbackProperties, System.Action<ITaskTrialFeedback> done) {
				_timeoutFeedbackDone = done;
				DoTimeoutFeedbackDone();
		  }

			private void DoTimeoutFeedbackDone() {
				var doneHandler = _timeoutFeedbackDone; _timeoutFeedbackDone = null;
				if (doneHandler == null) { return; }
				doneHandler(this);
			}

		#endregion

		#region Element Visibility

			/// <summary>
			/// Moves the box back to the vertical center (y = 0), which undoes any offset left by a
			/// previous border or probe.
			/// </summary>
			private void ShowCue(){
				_elements.letter.container.gameObject.SetActive(true);
				_elements.boxXform.localPosition = new Vector3(_elements.boxXform.localPosition.x, 0f, _elements.boxXform.localPosition.z);
				_elements.letter.label.text = _config.itemConfig.cue;
				_elements.letter.label.fontSize = _config.taskConfig.fontSize;
				// The font enum value is used as a list index, so fontAssets must be ordered
				// OpenSans then Verdana; a missing entry throws.
				_elements.letter.label.font = _elements.fontAssets[(int)_config.taskConfig.fontName];
				_elements.letter.label.fontStyle = _config.taskConfig.fontStyle;
			}

			private void HideCue(){
				_elements.letter.container.gameObject.SetActive(false);
			}

			private void ShowDelay(){
				_elements.delayDisplay.gameObject.SetActive(true);
				// The delay label takes its color from the same itiColor string as the ITI labels;
				// TryParseHtmlString accepts forms such as #RRGGBB or a color name, and on failure
				// an error is logged and black is used.
				if (ColorUtility.TryParseHtmlString(_config.taskConfig.itiColor, out Color newColor)) {
					_elements.delayLabel.color = newColor;
				} else {
					Debug.LogError("No valid delay color was selected");
					_elements.delayLabel.color = Color.black;
				}
			}

			private void HideDelay(){
				_elements.delayDisplay.gameObject.SetActive(false);
			}

			private void ShowBorder(){
        _elements.outline.container.gameObject.SetActive(true);
				// Moves the box vertically by offCenterOffset times bcPosition; with the default
				// offset of 1.6 and a bcPosition of -1, y becomes -1.6.
				_elements.boxXform.localPosition = new Vector3(_elements.boxXform.localPosition.x,   _elements.offCenterOffset *_config.itemConfig.bcPosition, _elements.boxXform.localPosition.z);
				_elements.outline.image.color = _config.itemConfig.borderColor;
			}

			private void ShowProbe(){
				_elements.letter.container.gameObject.SetActive(true);
				// Uses the same offset as ShowBorder, so the probe letter appears inside the
				// border that was shown just before it.
				_elements.boxXform.localPosition = new Vector3(_elements.boxXform.localPosition.x, _elements.offCenterOffset *_config.itemConfig.bcPosition, _elements.boxXform.localPosition.z);
				_elements.letter.label.text = _config.itemConfig.probe;
				_elements.letter.label.fontSize = _config.taskConfig.fontSize;
				_elements.letter.label.font = _elements.fontAssets[(int)_config.taskConfig.fontName];
				_elements.letter.label.fontStyle = _config.taskConfig.fontStyle;
			}

			private void HideBorderAndProbe(){
				_elements.letter.container.gameObject.SetActive(false);
				_elements.outline.container.gameObject.SetActive(false);
			}

			private void DemoCheatShowProbeEarly() {
				_elements.letter.container.gameObject.SetActive(true);
				_elements.letter.label.text = _config.itemConfig.probe;
			}

	        /// <summary>
	        /// Both showing and hiding parse the color again, so an invalid itiColor logs an error
	        /// on every call, including the hide in DoPresent.
	        /// </summary>
	        private void ShowITI(bool show) {
			    _elements.itiDisplay.gameObject.SetActive(show);
				if (ColorUtility.TryParseHtmlString(_config.taskConfig.itiColor, out Color newColor)) {
					SetITIColor(newColor);
				} else {
					Debug.LogError("No valid color was selected");
					SetITIColor(Color.black);
				}
			}

			/// <summary>
			/// The three ITI labels always share one color.
			/// </summary>
			private void SetITIColor(Color newColor) {
				_elements.itiLabel1.color = newColor;
				_elements.itiLabel2.color = newColor;
				_elements.itiLabel3.color = newColor;
			}
			#endregion

		}
  }
