using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;

namespace NumericalStroop
{
    public class NumericalStroopCard : Card
    {
        [SerializeField] private GameObject smallImagesGroup;
        [SerializeField] private GameObject largeImagesGroup;
        [SerializeField] private Sprite largeAnimalSprite;
        [SerializeField] private Sprite smallAnimalSprite;
        [SerializeField] private Sprite dotSprite;
        [SerializeField] private Color dotColor;
        private Image[] smallImages;
        private Image[] largeImages;
        /// <summary>
        /// MAX is 4, the number of content kinds listed before it.
        /// </summary>
        public enum NumericalStroopCardContent
        {
            Text = 0,
            SmallImageArray = 1,
            LargeImageArray = 2,
            TextArray = 3,
            MAX
        }

        public NumericalStroopEngine.StimType Stimulus { get; protected set; }
        public NumericalStroopTask.StimulusSize StimSize { get; protected set; }
        public NumericalStroopTask.ProblemType ProblemType { get; protected set; }

        /*----- Unity Functions -----*/
        private void Awake()
        {
            base.Awake();

            // GetComponentsInChildren is called without includeInactive, so only Images on active
            // objects are cached; both groups must be active when Awake runs.
            smallImages = smallImagesGroup.GetComponentsInChildren<Image>();
            largeImages = largeImagesGroup.GetComponentsInChildren<Image>();
        }

        /*----- Class Functions -----*/ 
        public virtual void Initialize(string value, bool obfuscate, NumericalStroopEngine.StimType stimulus, NumericalStroopTask.StimulusSize stimulusSize, NumericalStroopTask.ProblemType mode, Card.CardSize cardSize, Sprite customCardImage)
        {
            BaseCardInitialize(value, obfuscate, cardSize, customCardImage);

            Obfuscate(obfuscate);

            SetStroopStim(stimulus, stimulusSize);

            Stimulus = stimulus;
            StimSize = stimulusSize;
            ProblemType = mode;
        }

        public override void Obfuscate(bool obfuscate)
        {
            if (obfuscate)
            {
                // "?" replaces the value text, and blocksRaycasts set to false makes the
                // CanvasGroup ignore pointer hits, so the card cannot be tapped while it is
                // hidden.
                text.text = "?";
                canvasGroup.blocksRaycasts = false;
                
                // Only the image array for the current StimSize is changed; the other group's
                // images keep their colors.
                if (StimSize == NumericalStroopTask.StimulusSize.Small)
                {
                    foreach (Image i in smallImages)
                    {
                        i.color = Color.clear;
                    }
                }
                else if (StimSize == NumericalStroopTask.StimulusSize.Large)
                {
                    foreach (Image i in largeImages)
                    {
                        i.color = Color.clear;
                    }
                }
            }
            else
            {
                if (StimSize == NumericalStroopTask.StimulusSize.Small)
                {
                    foreach (Image i in smallImages)
                    {
                        i.color = Color.white;
                    }
                }
                else if (StimSize == NumericalStroopTask.StimulusSize.Large)
                {
                    foreach (Image i in largeImages)
                    {
                        i.color = Color.white;
                    }
                }
                // TextValue restores the visible text, and pointer hits are accepted again below.
                text.text = TextValue;

                canvasGroup.blocksRaycasts = true;
            }
        }

        protected void SetStroopStim(NumericalStroopEngine.StimType stimulus, NumericalStroopTask.StimulusSize imageSize)
        {
            // The text starts hidden; only the Numbers cases turn it back on.
            text.gameObject.SetActive(false);
            // Pick random stims to put on card
            HashSet<int> usedImages = new HashSet<int>();
            // Draws indexes until the set holds Value distinct ones; a duplicate draw does not
            // grow the set. Value must not exceed largeImages.Length for the loop to end, and a
            // Value of zero or less picks none. For example, Value 3 with ten large images might
            // give {1, 4, 7}.
            while (usedImages.Count < Value)
            {
                // The same index set serves both grids, so in the small grid only indexes below
                // smallImages.Length can match.
                usedImages.Add(rand.Next(0, largeImages.Length));
            }

            if (imageSize == NumericalStroopTask.StimulusSize.Small)
            {
                largeImagesGroup.SetActive(false);
                smallImagesGroup.SetActive(true);
                // Every image in the grid is retinted, then either shown with the sprite if its
                // index was picked or disabled, so no state from the previous card remains.
                switch (stimulus)
                {
                    case NumericalStroopEngine.StimType.Animals:
                        for (int i = 0; i < smallImages.Length; i++)
                        {
                            smallImages[i].color = Color.white;
                            if (usedImages.Contains(i))
                            {
                                smallImages[i].enabled = true;
                                smallImages[i].sprite = smallAnimalSprite;
                            }
                            else
                            {
                                smallImages[i].enabled = false;
                            }
                        }
                        break;

                    case NumericalStroopEngine.StimType.Dots:
                        for (int i = 0; i < smallImages.Length; i++)
                        {
                            // Dots use dotColor as the image tint instead of white.
                            smallImages[i].color = dotColor;
                            if (usedImages.Contains(i))
                            {
                                smallImages[i].enabled = true;
                                smallImages[i].sprite = dotSprite;
                            }
                            else
                            {
                                smallImages[i].enabled = false;
                            }
                        }
                        break;

                    case NumericalStroopEngine.StimType.Numbers:
                        largeImagesGroup.SetActive(false);
                        smallImagesGroup.SetActive(false);
                        // Numbers hides both grids and shows the text, capping its font size at
                        // 100 here and at 350 for the large size.
                        text.fontSizeMax = 100;
                        text.gameObject.SetActive(true);
                        break;

                    default:
                        Debug.Log($"Unrecognized Stimuli: {stimulus}");
                        break;
                }
            }
            else if (imageSize == NumericalStroopTask.StimulusSize.Large)
            {
                largeImagesGroup.SetActive(true);
                smallImagesGroup.SetActive(false);

                switch (stimulus)
                {
                    case NumericalStroopEngine.StimType.Animals:
                        for (int i = 0; i < largeImages.Length; i++)
                        {
                            largeImages[i].color = Color.white;
                            if (usedImages.Contains(i))
                            {
                                largeImages[i].enabled = true;
                                largeImages[i].sprite = largeAnimalSprite;
                            }
                            else
                            {
                                largeImages[i].enabled = false;
                            }
                        }
                        break;

                    case NumericalStroopEngine.StimType.Dots:
                        for (int i = 0; i < largeImages.Length; i++)
                        {
                            largeImages[i].color = dotColor;
                            if (usedImages.Contains(i))
                            {
                                largeImages[i].enabled = true;
                                largeImages[i].sprite = dotSprite;
                            }
                            else
                            {
                                largeImages[i].enabled = false;
                            }
                        }
                        break;

                    case NumericalStroopEngine.StimType.Numbers:
                        largeImagesGroup.SetActive(false);
                        smallImagesGroup.SetActive(false);
                        text.fontSizeMax = 350;
                        text.gameObject.SetActive(true);
                        break;

                    default:
                        Debug.Log($"Unrecognized Stimuli: {stimulus}");
                        break;
                }
            }
            else
            {
                // A size other than Small or Large only logs, leaving both groups' active state
                // unchanged.
                Debug.Log($"Unrecognized ImageSize: {imageSize}");
            }
        }

        public override void ClearValue()
        {
            // -1 marks the card as having no value; with this value, SetStroopStim's loop would
            // pick no images.
            Value = -1;
            text.text = "";
            // Only the sprites are cleared; enabled flags, colors and group activity keep their
            // last state.
            foreach (Image i in smallImages)
            {
                i.sprite = null;
            }
            foreach (Image i in largeImages)
            {
                i.sprite = null;
            }
        }
    }
}
