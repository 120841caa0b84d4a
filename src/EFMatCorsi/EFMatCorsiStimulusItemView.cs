/*
 * Drives one Corsi block on screen. A config without a sprite gives a plain coloured block;
 * otherwise an image slides up from a hole and back down. Highlight stores a completion callback
 * and timing, then chains the steps. Image blocks slide up, wait cueTime and slide down, while
 * plain blocks switch to the active colour for cueTime and back. Both kinds then wait
 * betweenCueTime before invoking the callback. Waits run as coroutines on this block's elements
 * component, and starting one stops the others there, so at most one wait per block is pending.
 */
using System;
using System.Collections;
using DG.Tweening;
using TaskPattern;
using UnityEngine;

namespace EFMatCorsi
{
    public class EFMatCorsiStimulusItemView: GeneralTaskView
    {
		private Action _highlightDone;
		private EFMatCorsiStimulusItemTiming _timing;

        private EFMatCorsiStimulusItemViewElements _elements {
			get {
				return Elements as EFMatCorsiStimulusItemViewElements;   
			}
		}
		private EFMatCorsiStimulusItemViewConfig _config {
			get {
				return Config as EFMatCorsiStimulusItemViewConfig;
			}
		}

		/// <summary>
		/// Shows the block in its resting look: a plain block sits in place at its base colour, and
		/// an image block sits one image height down.
		/// </summary>
		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			if (IsAnonymous()) {
				ShowAnonymousStart();
				return false;
			}
			ShowImageStart();
			return false;
		}

		/// <summary>
		/// A null sprite marks the block as plain.
		/// </summary>
		private bool IsAnonymous() {
			return _config.sprite == null;
		}

		public void Show(bool show)
		{
			_elements.container.gameObject.SetActive(show);
		}
		/// <summary>
		/// Always applies the image resting pose, whichever kind the block is.
		/// </summary>
		public void ShowStart()
		{
			ShowImageStart();
		}

		/// <summary>
		/// timing must be non-null, because every later step in the chain reads its fields.
		/// </summary>
		public void Highlight(Action highlightDone, EFMatCorsiStimulusItemTiming timing)
		{
			_highlightDone = highlightDone;
			_timing = timing;
			if (_config.sprite != null) {
				HightlightImage();
				return;
			}
			HighlightAnonymous();
		}
        
		private void HightlightDone()
		{
			// The gap after each cue, before the caller is told, spaces consecutive targets apart.
			RunFunctionAfterTime(_timing.betweenCueTime, DelayDone);
		}
		private void DelayDone()
		{
			_highlightDone?.Invoke();
		}
		private void ShowAnonymousStart()
		{
			_elements.image.color = _config.blockColor;
			// Assumes spriteContainer is a RectTransform.
			var container = _elements.spriteContainer as RectTransform;
			container.anchoredPosition = new Vector2(0f, 0f);
		}
		private void HighlightAnonymous()
		{
			ShowAnonymousStart();
			_elements.image.color = _config.blockActiveColor;
			RunFunctionAfterTime(_timing.cueTime, HighlightAnonymousDone);
		}
		private void HighlightAnonymousDone()
		{
			_elements.image.color = _config.blockColor;
			HightlightDone();
		}

		private void ShowImageStart()
		{
			_elements.holeBackground.SetActive(true);
			_elements.holeForeground.SetActive(true);
			_elements.image.sprite = _config.sprite;
			var container = _elements.spriteContainer as RectTransform;
			// Example: an image 120 units tall puts the container at y = -120, one full height
			// below its raised position at y = 0.
			var height = ImageHeight();
			container.anchoredPosition = new Vector2(0f, -height);
		}
		private void HightlightImage()
		{
			ShowImageStart();
			SlideUp();
		}

		/// <summary>
		/// Raises the image to y = 0 over the given duration, with no cue wait and no between-cue
		/// gap; done may be null.
		/// </summary>
		public void SlideUpAndStayUp(float duration, Action done)
		{
			(_elements.spriteContainer as RectTransform)
				.DOAnchorPos(new Vector2(0f, 0f), duration)
				.SetEase(Ease.InOutQuad)
                .OnComplete(() => {
                    SlideAndStayUpDone(done);
                });
		}
		private void SlideAndStayUpDone(Action done)
		{
			done?.Invoke();
		}

		/// <summary>
		/// Lowers the image by its own height with no cue wait; done may be null.
		/// </summary>
		public void SlideDownAndStayDown(float duration, Action done)
		{
			var container = _elements.spriteContainer as RectTransform;
			var height = ImageHeight();
			container.DOAnchorPos(new Vector2(0f, -height), duration)
				.SetEase(Ease.InOutQuad)
                .OnComplete(() => {
                    SlideDownAndStayDownDone(done);
                });
		}
		private void SlideDownAndStayDownDone(Action done)
		{
			done?.Invoke();
		}

		/// <summary>
		/// This step of the highlight chain reads _timing, so Highlight must have stored a timing
		/// first.
		/// </summary>
		public void SlideUp()
		{
			(_elements.spriteContainer as RectTransform)
				.DOAnchorPos(new Vector2(0f, 0f), _timing.slideUpDuration)
				.SetEase(Ease.InOutQuad)
                .OnComplete(() => {
                    SlideUpDone();
                });
		}
		private void SlideUpDone()
		{
			// Holds the image up for cueTime before sliding it back down.
			RunFunctionAfterTime(_timing.cueTime, SlideDown);
		}

		public void SlideDown()
		{
			var container = _elements.spriteContainer as RectTransform;
			var height = ImageHeight();
			container.DOAnchorPos(new Vector2(0f, -height), _timing.slideDownDuration)
				.SetEase(Ease.InOutQuad)
                .OnComplete(() => {
                    SlideDownDone();
                });
		}
		private void SlideDownDone() {
			HightlightDone();
		}

        private float ImageHeight()
        {
            return _elements.image.rectTransform.rect.height;
        }
		
		/// <summary>
		/// Stopping all coroutines on this block's elements cancels its pending wait, so a new
		/// timed call replaces the earlier one rather than queuing behind it.
		/// </summary>
		public void RunFunctionAfterTime(float timeInSeconds, Action callback)
		{
			_elements.StopAllCoroutines();
			_elements.StartCoroutine(TimedCoroutine(timeInSeconds, callback));
		}

		/// <summary>
		/// Polls Time.time every frame, so the wait follows scaled time; it yields at least once,
		/// so even a zero delay fires a frame later.
		/// </summary>
		public IEnumerator TimedCoroutine(float timeInSeconds, Action callback)
		{
			float endTime = Time.time + timeInSeconds;
			do {
				yield return null;
			} while (Time.time < endTime);

			callback();
		}
    }
}
