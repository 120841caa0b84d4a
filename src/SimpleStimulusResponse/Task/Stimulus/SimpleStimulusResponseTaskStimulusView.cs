/*
 * Drives the stimulus side of a trial and also serves as that trial's feedback presenter.
 * Presenting activates the container and clears every stim item. ShowElement("Stim") applies the
 * trial config: camera background, resources, presentations and an onset event.
 * HideElement("Stim") clears it again. PresentTrialFeedback stores the caller's callback,
 * schedules FeedbackDone after the practice or assessment feedback time, and builds an applicator
 * to show the result. FeedbackDone hides the feedback item, reactivates the container and invokes
 * the stored callback. Config and Elements are read through as-casts, so they must be the matching
 * concrete types.
 */
using System;
using SimpleStimulusResponse.Task.AssetSource.Resources;
using SimpleStimulusResponse.Task.Feedback;
using SimpleStimulusResponse.Task.Feedback.Config.Applicator;
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.Logging.Events;
using SimpleStimulusResponse.Task.Stimulus.Item;
using SimpleStimulusResponse.Task.Stimulus.Presentation;
using TaskPattern;
using UnityEngine;
using Color = UnityEngine.Color;

namespace SimpleStimulusResponse.Task.Stimulus
{
	public class SimpleStimulusResponseTaskStimulusView : GeneralTaskView, ITaskTrialFeedback
	{
		public SimpleStimulusResponseTaskFeedbackViewElements _feedbackElements;

		private SimpleStimulusResponseTaskStimulusViewElements _elements => Elements as SimpleStimulusResponseTaskStimulusViewElements;
		private SimpleStimulusResponseTaskStimulusViewConfig _config => Config as SimpleStimulusResponseTaskStimulusViewConfig;
		private Action<ITaskTrialFeedback> _feedbackDone;

		/// <summary>
		/// One helper serves every trial; ApplyConfig calls SetStimConfig on it before presenting
		/// resources or preparing presentations.
		/// </summary>
		private readonly SimpleStimulusResponseStimulusItemPresentationHelper presentationHelper = new SimpleStimulusResponseStimulusItemPresentationHelper();

		protected override bool DoPresent ( )
		{
			_elements.container.gameObject.SetActive( true );
			// The stim items start out empty and are filled only when ShowElement later receives
			// the "Stim" key.
			ClearConfig();
			return false;
		}

		public override void ShowElement ( string key, object content = null )
		{
			// Only the "Stim" key has an effect; any other key and the content argument are
			// ignored.
			if ( key == "Stim" )
			{
				ApplyConfig();
			}
		}

		public override void HideElement ( string key )
		{
			if ( key == "Stim" )
			{
				ClearConfig();
			}
		}

		private void ApplyConfig ( )
		{
			presentationHelper.SetStimConfig(_config);
			
			
			// Set the background color
			ApplyCameraBackgroundColor();
			
			// Present all resources
			foreach ( ISimpleStimulusResponseResource resource in _config.itemConfig.resources )
			{
				// Every resource goes onto the first stim item, so stimItems needs at least one
				// entry whenever resources exist.
				presentationHelper.PresentResource(resource, _elements.stimItems[0]);
			}

			// Present all presentations, each on its corresponding stim item container
			int i = 0;
			// Presentations are paired with stim items by position. For example, 3 presentations
			// and 2 items prepare the first two and log one error for the third, which is not
			// shown.
			foreach ( SimpleStimulusResponsePresentationConfig presentation in _config.itemConfig.presentations )
			{
				if (i < _elements.stimItems.Count)
				{
					var thisItem = _elements.stimItems[i];
					presentationHelper.PreparePresentation(presentation, thisItem);
					i++;
				}
				else
				{
					Debug.LogError("Not enough stim items to present all presentations");
				}
			}

			// The onset time is logged only after all resources and presentations have been handed
			// to the helper.
			_config.trialEventLogger.LogEvent(
				"onset",
				new SimpleStimulusResponseTimeEvent(RALNOFEN.Utility.Epoch.Time)
			);
		}

		private void ApplyCameraBackgroundColor()
		{
			// Set the background color
			var options = _config.stimulusOptions as SimpleStimulusResponse.PART.StageInfoOptions.StimOptions.SimpleStimulusResponseCustomStimOptions;
			// When the options are not the custom stim options type, the camera background keeps
			// whatever colour it had.
			if (options != null)
			{
				string backgroundColor = options.CameraBackgroundHex;
				_elements.cam.backgroundColor = HexToColor(backgroundColor);
			}
		}
		
		/// <summary>
		/// Accepts the colour with or without a leading '#'. For example, "FF0000" becomes
		/// "#FF0000" and parses to red. An unparseable string logs an error and yields magenta.
		/// </summary>
		private Color HexToColor(string hexColor)
		{
			// Ensure the hex color starts with "#"
			if (!hexColor.StartsWith("#"))
				hexColor = "#" + hexColor;

			Color convertedColor;
			if (ColorUtility.TryParseHtmlString(hexColor, out convertedColor))
				return convertedColor;

			// If conversion fails, return magenta
			Debug.LogError("Invalid hex color string!");
			return Color.magenta;
		}

		private void ClearConfig ( )
		{

			foreach (var stimItem in _elements.stimItems)
			{
				presentationHelper.ClearConfig(stimItem);
			}
		}

		public void PresentTrialFeedback ( ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done )
		{
			// Kept so that FeedbackDone can report back once the delay has elapsed.
			_feedbackDone = done;

			var props = properties as SimpleStimulusResponseTaskFeedbackProperties;
			var timingConfig = props.timingConfig;
			var duration = props.isPractice ? timingConfig.practiceFeedbackTime : timingConfig.assessmentFeedbackTime;

			// The timer is started before anything is shown. With a duration of 0 the timed-out
			// message can still be logged, but ShowResult is skipped.
			RunAfterDelay(duration, FeedbackDone);
			if ( props.timedOut ) ShowTimedOut();
			if ( duration != 0 ) ShowResult(props);
		}

		private void ShowTimedOut ( )
		{
			Debug.Log($"[{nameof(SimpleStimulusResponseTaskStimulusView)}] ShowTimedOut\n");
		}

		private void ShowResult ( SimpleStimulusResponseTaskFeedbackProperties props )
		{
			Debug.Log($"[{nameof(SimpleStimulusResponseTaskStimulusView)}] ShowResult - correct: {props.isCorrect}\n");
			
			// Find the correct feedback config
			var feedbackConfig = props.isPractice ? _config.practiceFeedbackConfig : _config.assessmentFeedbackConfig;
			
			// A new applicator is built for each feedback. If the trial logger is not a
			// SimpleStimulusResponseEventLogger, the as-cast passes null.
			var feedbackApplicator = new SimpleStimulusResponseStimFeedbackApplicator(
				feedbackConfig,
				_feedbackElements,
				_config.trialEventLogger as SimpleStimulusResponseEventLogger,
				_elements
			);
			
			feedbackApplicator.ApplyFeedbackConfig(props);
		}

		private void FeedbackDone ( )
		{
			// Hides the feedback and brings the stimulus container back for the next trial.
			_feedbackElements.feedbackItem.gameObject.SetActive(false);
			_elements.container.gameObject.SetActive( true );

			// The field is cleared before invoking, so a repeated FeedbackDone does not call the
			// same callback twice.
			var done = _feedbackDone;
			_feedbackDone = null;
			done?.Invoke(this);
		}
	}
}
