using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace NumericalStroop
{
    /// <summary>
    /// A card that shows a value (a number as text), hidden behind "?" while obfuscated, and
    /// reports a tap while it can be tapped.
    /// </summary>
    public class Card : MonoBehaviour, IPointerClickHandler
    {
        public enum CardSize
        {
            Small = 0,
            Medium,
            Large
        }

        [SerializeField] protected TMP_Text text;
        [SerializeField] protected Image cardImage;
        [SerializeField] protected CanvasGroup canvasGroup;

        protected readonly System.Random rand = new System.Random();

        /// <summary>
        /// The card's number; -1 when it holds none.
        /// </summary>
        public int Value { get; protected set; } = -1;

        public string TextValue { get; protected set; } = "";

        public CardSize Size { get; protected set; } = CardSize.Medium;

        /// <summary>
        /// Raised when the card is tapped while it can be.
        /// </summary>
        public event Action<Card> Clicked;

        protected void Awake()
        {
            if (canvasGroup == null) canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        /// <summary>
        /// Sets the value, the card's size and (when given) its picture, and hides or shows it.
        /// </summary>
        protected void BaseCardInitialize(string value, bool obfuscate, CardSize cardSize, Sprite customCardImage)
        {
            TextValue = value ?? "";
            Value = int.TryParse(TextValue, out int number) ? number : -1;
            Size = cardSize;
            if (customCardImage != null) cardImage.sprite = customCardImage;
            float scale = cardSize == CardSize.Small ? 0.75f : cardSize == CardSize.Large ? 1.25f : 1f;
            transform.localScale = new Vector3(scale, scale, 1f);
            Obfuscate(obfuscate);
        }

        public virtual void Obfuscate(bool obfuscate)
        {
            text.text = obfuscate ? "?" : TextValue;
            canvasGroup.blocksRaycasts = !obfuscate;
        }

        public virtual void ClearValue()
        {
            Value = -1;
            TextValue = "";
            text.text = "";
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (canvasGroup.blocksRaycasts) Clicked?.Invoke(this);
        }
    }
}
