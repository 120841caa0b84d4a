/*
 * Screen view for the Corsi stimulus phase. It owns a presenter that builds and configures the
 * blocks, a target presenter that highlights them in presentOrder, and a rotator that mirrors the
 * layout. PreparePresent wires all three from the current config. The sequence framework then
 * drives the view through ShowElement, HideElement and HandleSequenceEvent keys. After each
 * highlighted target the view either passes control to sequenceDelegate or resumes the next target
 * itself. When all targets finish, it continues the handle received in OnSequenceYielded.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;
using EFMatCorsiDistractor;
using EFMat;

namespace EFMatCorsi
{
	public class EFMatCorsiStimulusView: GeneralTaskView, IStimulusSequenceDelegate, IResumablePresentationSequence, IEFMatCorsiResponseViewDelegate
	{
		/// <summary>
		/// When set, it receives each finished target and must call ResumePresentSequence to go on;
		/// when null, the targets run back to back.
		/// </summary>
		public IStimulusSequenceDelegate sequenceDelegate;

        private EfMatCorsiStimulusItemViewsPresenter _subviewsPresenter;
        private EFMatCorsiTargetSequencePresenter _targetSequencePresenter;
		private EFMatCorsiStimulusRotation _stimulusRotator;
		private List<EFMatCorsiStimulusItemView> _subViews;
		private int _currTargetIndex;
		private CoreSequence.ISequenceContinueHandle continueHandle;

		private EFMatCorsiStimulusViewElements _elements {
			get {
				return Elements as EFMatCorsiStimulusViewElements;
			}
		}
		private EFMatCorsiStimulusViewConfig _config {
			get {
				return Config as EFMatCorsiStimulusViewConfig;
			}
		}
		/// <summary>
		/// Both presenters are created once and reused, but the item configs, the stimulus set and
		/// the target config are refreshed on every prepare, so each trial's items apply.
		/// </summary>
		protected override void PreparePresent()
		{
            if (_subviewsPresenter == null) {
                _subviewsPresenter = new EfMatCorsiStimulusItemViewsPresenter {
                    itemViewsElements = _elements.stims
                };
            }
            _subviewsPresenter.itemConfigs = _config.itemConfigs;
            _subviewsPresenter.stimulusSet = _config.stimulusSet;

            if (_targetSequencePresenter == null) {
                _targetSequencePresenter = new EFMatCorsiTargetSequencePresenter();
            }
            // Reading SubViews forces the lazy build, so both presenters work on the same view
            // instances.
            _targetSequencePresenter.Subviews = _subviewsPresenter.SubViews;
            _targetSequencePresenter.Config = _config;
            _targetSequencePresenter.sequenceDelegate = this;
			// The rotator is created once, so its flip flags come from the first config;
			// SetRotation still runs on every prepare.
			if (_stimulusRotator == null) {
				_stimulusRotator = new EFMatCorsiStimulusRotation {
				rotationCanvas = _elements.rotationContainer,
				flipHorizontally = _config.flipStimHorizontal,
				flipVertically = _config.flipStimVertical,
				};
			}
			_stimulusRotator.SetRotation(_elements.stims);
		}
		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			return false;
		}
		/// <summary>
		/// A handle must have arrived through OnSequenceYielded before the targets finish; the
		/// sequence is continued before PresentDone runs.
		/// </summary>
		private void PresetTargetsDone()
        {
            continueHandle.Continue();
            PresentDone();
        }

        private void ShowSubviews(bool show)
        {
            _subviewsPresenter.ShowSubviews(show);
        }
        private void ShowSubviewsStart()
        {
            _subviewsPresenter.ShowSubviewsStart();
        }
		private void ShowWatchIndicator(bool show) {
			_elements.watchIndicator.SetActive(show);
		}
		private void DismissStims() {
			ShowSubviews(false);
		}
		/// <summary>
		/// Stops coroutines on the screen elements only; each block's waits run on that block's own
		/// elements.
		/// </summary>
		protected override bool DoDismiss()
		{
			_elements.StopAllCoroutines();
            DismissStims();
			return false;
		}
		
		private void ShowTitle(bool show) {
			_elements.title.gameObject.SetActive(show);
		}

		/// <summary>
		/// index is a position in the block list; the block slides down with no cue.
		/// </summary>
		public void TappedItem(int index) {
			_targetSequencePresenter.SelectedItem(index);
		}
		public void ResetItems() {
            _targetSequencePresenter.ResetItems();
		}
		public void Show(bool show) {
			_elements.container.gameObject.SetActive(show);
		}

		/// <summary>
		/// Called by the target presenter after each cue; this view reports itself as the sender.
		/// </summary>
		public void PresentedSequenceItem(IResumablePresentationSequence sender) 
        {
            if (sequenceDelegate != null) {
                sequenceDelegate.PresentedSequenceItem(this);
            }
            else {
                ResumePresentSequence();
            }
        }

        public void ResumePresentSequence() 
        {
			_targetSequencePresenter.ResumePresentSequence();
        }

		/// <summary>
		/// StimSimple runs a full trial: it builds and configures the blocks, then presents every
		/// target and ends through PresetTargetsDone. StimComplex only shows the distractor view.
		/// </summary>
		public override void ShowElement(string key, object content = null)
		{
			switch (key) {
				case "StimSimple":
					Show(true);
                    _subviewsPresenter.Present();
					ShowWatchIndicator(true);
                    _targetSequencePresenter.PresentTargets(PresetTargetsDone);
					ShowTitle(true);
					ShowSubviews(true);
					break;
				case "StimComplex":
					_elements.complexStimulusView.gameObject.SetActive(true);
					break;
				default:
                    Debug.LogError("Unknown key: " + key);
                    break;
			}
		}
		public override void HideElement(string key)
		{
            switch (key) {
				case "StimSimple":
					ShowWatchIndicator(false);
		            ShowTitle(false);
                    ShowSubviews(false);
                    break;
				case "StimSimpleTitle":
					ShowTitle(false);
                    break;
				case "StimComplex":
					_elements.complexStimulusView.gameObject.SetActive(false);
					break;
                default:
                    Debug.LogError("Unknown key: " + key);
                    break;
            }
		}
		/// <summary>
		/// Event ids hold a base name and an index. StartStimSimple shows the blocks at rest
		/// without running targets. ShowStimSeq highlights the block whose presentOrder equals the
		/// index. ShowAll raises every block. SetComplexImage picks image A when the index is 1 and
		/// B otherwise. Unknown ids are ignored, unlike in ShowElement.
		/// </summary>
		public override void HandleSequenceEvent(CoreSequence.ISequenceEvent e)
		{
			Debug.Log("HandleSequenceEvent " + e.Id);
			ParseSequentialId(e.Id, out string baseId, out int index);
			switch (baseId) {
				case "StartStimSimple":
					Show(true);
                    _subviewsPresenter.Present();
                    ShowSubviewsStart();
                    ShowWatchIndicator(true);
                    ShowTitle(true);
                    break;
                case "ShowStimSeq":
                    _targetSequencePresenter.TutorialShowTargetAlone(index);
                    break;
                case "ShowAll":
                    ResetItems();
                    break;
                case "SetComplexImage":
                    SetComplexImage(index == 1);
                    break;
				default:
                    break;
            }
		}

        /// <summary>
        /// Keeps only the latest handle; PresetTargetsDone is its only user.
        /// </summary>
        public override void OnSequenceYielded(string key, CoreSequence.ISequenceContinueHandle continueHandle)
        {
            this.continueHandle = continueHandle;
        }


		/// <summary>
		/// Always uses the first image of set A or set B.
		/// </summary>
		private void SetComplexImage(bool useImageA)
		{
			_elements.complexStimulusView.image.sprite = useImageA ? _elements.congruencyStimulusSet.imagesA[0] : _elements.congruencyStimulusSet.imagesB[0];
		}
    }
}
