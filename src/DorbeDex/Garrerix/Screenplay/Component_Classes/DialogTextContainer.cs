/*
 * Shows dialogue as a row of pooled Text objects, one per DialogueElement. SetupText measures each
 * element's full text and places it left to right, wrapping inside the box size cached in Awake,
 * then blanks it. Update calls AdvanceText each frame; it spends the frame's unscaled time
 * revealing elements in order through their DialogText components and plays sounds as each one
 * completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DorbeDex.Garrerix.Attributes;
using UnityEngine;
using UnityEngine.UI;
using DorbeDex.Garrerix.Audio;
using DorbeDex.Garrerix.Screenplay.Data_Classes;

namespace DorbeDex.Garrerix.Screenplay.Component_Classes {
	public class DialogTextContainer : MonoBehaviour {

	// Functionality
		private List<Text> textWords = new List<Text>();
		private List<DialogueElement> dialogueElements = new List<DialogueElement>();
		[SerializeField] private AudioSource textScrollAudioSource;
		[SerializeField] private AudioSource soundEffectSource;
		[SerializeField] private AudioSource musicSource;
		[SerializeField] private Font font;
		[SerializeField] private Material textMaterial;

	// Modifiable Values
		[SerializeField, HideInInspector] private int _fontSize;
		[ShowNumberProperty]
		public int fontSize {
			get => _fontSize;
			// Changing the size in play mode redoes the whole layout with the current elements.
			set {
				_fontSize = value;
				if (!Application.isPlaying) return;
				SetupText(dialogueElements);
			}
		}
		private float dialogBoxWidth;
		private float dialogBoxHeight;

	// Object Pooling
		private Text CreatePooledText() {
			var textWordObject = new GameObject {
				layer = LayerMask.NameToLayer("UI")
			};
			var rectTransform = textWordObject.AddComponent<RectTransform>();
			rectTransform.SetParent(transform);
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.localScale = Vector2.one;
			rectTransform.sizeDelta = Vector2.one;
			// Top-left pivot makes localPosition the word's top-left corner, which the layout in
			// SetupText relies on.
			rectTransform.pivot = new Vector2(0f, 1f);
			var textWord = textWordObject.AddComponent<Text>();
			var dialogText = textWordObject.AddComponent<DialogText>();
			textWord.horizontalOverflow = HorizontalWrapMode.Overflow;
			textWord.verticalOverflow = VerticalWrapMode.Overflow;
			textWord.font = font;
			textWord.fontSize = fontSize;
			textWord.horizontalOverflow = HorizontalWrapMode.Overflow;
			textWord.material = textMaterial;
			textWords.Add(textWord);
			return textWord;
		}

	// Public API
		int curWordIndex = 0;
		public void AdvanceText(out bool textFinished) {
			var remainingTime = Time.unscaledDeltaTime;
			while (curWordIndex < dialogueElements.Count && remainingTime > 0f) {
				var dialogText = textWords[curWordIndex].GetComponent<DialogText>();
				// Returns the time left after this element; a negative value means it is still
				// revealing, so the loop stops and resumes on it next frame.
				remainingTime = dialogText.AdvanceText(remainingTime, out var playSound);
				if (remainingTime < 0) {
					textFinished = false;
					return;
				}

				// Reached only once the element has finished: an attached sound plays as music or
				// as an effect, otherwise elements with a finite, non-zero speed play the scroll
				// sound.
				if (dialogText.element.attachedSound != null) {
					if (dialogText.element.soundIsMusic) {
						musicSource.clip = dialogText.element.attachedSound;
						musicSource.Play();
					}
					else {
						SoundEffectsSystem.Play(dialogText.element.attachedSound);
					}
				}
				else if (dialogText.element.advanceSpeed != float.PositiveInfinity && dialogText.element.advanceSpeed != 0f) {
					SoundEffectsSystem.PlayUnscaled(textScrollAudioSource.clip);
				}

				curWordIndex++;
			}
			textFinished = true;
		}
		public void SetupText(IEnumerable<DialogueElement> elements) {
			dialogueElements = new List<DialogueElement>(elements);

			// Outside play mode only the element list is stored, with no layout.
			if (!Application.isPlaying) return;
			
			curWordIndex = 0;
			
			var textHeight = 0;
			var textWidth = 0f;
			for (var i = 0; i < dialogueElements.Count; i++) {
				var textWord = i < textWords.Count ? textWords[i] : CreatePooledText();
				textWord.fontSize = _fontSize;
				var rectTransform = textWord.GetComponent<RectTransform>();
				textWord.GetComponent<DialogText>().element = dialogueElements[i];
				textWord.text = dialogueElements[i].fullText;
				var textWidthRemaining = textWord.preferredWidth;
				// Wraps when the word would pass the box width; e.g. width 300, with 250 used and
				// an 80-wide word, starts a new line at x 0, and fontSize 20 puts that line at y
				// −30.
				if (textWidthRemaining + textWidth > dialogBoxWidth) {
					textWidth = 0f;
					textHeight++;
					rectTransform.localPosition = new Vector2(textWidth, -textHeight * fontSize * 1.5f);
					if (textHeight * fontSize * 1.5f > dialogBoxHeight) {
						Debug.LogWarning("Error: current line is too long for the dialog box.");
					}
				}
				else {
					rectTransform.localPosition = new Vector2(textWidth, -textHeight * fontSize * 1.5f);
				}

				// Blanked after measuring so nothing shows until AdvanceText reveals it.
				textWord.text = "";
				textWidth += textWidthRemaining;
			}
			// Pooled objects beyond the current count stay in the list for reuse.
			for (int i = dialogueElements.Count; i < textWords.Count; i++) {
				textWords[i].GetComponent<DialogText>().SetUnused();
			}
		}

	// Unity API
		void Awake() {
			var rect = GetComponent<RectTransform>().rect;
			dialogBoxWidth = rect.width;
			dialogBoxHeight = rect.height;
		}
		void Update() {
			AdvanceText(out var _);
		}
	}
}
