namespace Lameback
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;

    /// <summary>
    /// Row of up to five tutorial images with coloured backings and an arrow guideline from the
    /// first image to the highlighted one.
    /// </summary>
    public class TutorialSlideImagePanel : MonoBehaviour
    {
        [SerializeField]
        private Image[] images = new Image[5];
        [SerializeField]
        private Image[] imageBackings = new Image[5];
        [SerializeField]
        private RectTransform[] imageParents = new RectTransform[5];

        [Header("Guideline Visualizer References")]
        [SerializeField]
        private RectTransform arrowGuidelineViewport;
        [SerializeField]
        private RectTransform connectorGuideline;
        [SerializeField]
        private HorizontalLayoutGroup horizontalLayoutGroup;
        [SerializeField]
        private RectTransform panelViewport;

        private static readonly Color32 highlightedImageBackingColor = new
            Color32((byte)7, (byte)249, (byte)122, (byte)255);
        private static readonly Color32 defaultImageBackingColor = new
            Color32((byte)144, (byte)144, (byte)144, (byte)255);
        
        private float initialHeight;
        private int highlightedPositionIndex;

        /// <summary>
        /// Initializes the slide image panel sprites
        /// </summary>
        public void LoadSprites(Sprite[] sprites)
        {
            // Images past the end of sprites are hidden, and sprites past the fifth are ignored.
            for (int i = 0; i < this.images.Length; i++)
            {
                // If the index is beyond the provided sprites, disable the image
                if (i >= sprites.Length)
                {
                    this.images[i].gameObject.SetActive(false);
                }
                // Otherwise, load the sprite into the image
                else
                {
                    this.images[i].gameObject.SetActive(true);
                    this.images[i].sprite = sprites[i];
                }
            }
        }

        /// <summary>
        /// Highlights the backing behind the given image indices
        /// </summary>
        public void SetHighlightBackgroundState(bool[] isHighlighted)
        {
            // A backing past the end of isHighlighted is hidden and keeps the default(Color32)
            // colour.
            this.highlightedPositionIndex = 0;
            for (int i = 0; i < this.imageBackings.Length; i++)
            {
                Color32 imageBackingColor = default(Color32);

                // If the index is beyond the provided highlighted boolean array,
                //   disable the background
                if (i >= isHighlighted.Length)
                {
                    this.imageBackings[i].gameObject.SetActive(false);
                }
                // If the image should not be highlighted, give it the default background
                else if (!isHighlighted[i])
                {
                    this.imageBackings[i].gameObject.SetActive(true);
                    imageBackingColor = defaultImageBackingColor;
                }
                // Otherwise, highlight its background and keep track of its index
                else
                {
                    // With several highlights the last one wins. The index is reset to 0
                    // before the loop, so it stays 0 when nothing is highlighted.
                    this.highlightedPositionIndex = i;
                    this.imageBackings[i].gameObject.SetActive(true);
                    imageBackingColor = highlightedImageBackingColor;
                }

                this.imageBackings[i].color = imageBackingColor;
            }
        }

        private void Awake()
        {
            this.arrowGuidelineViewport.gameObject.SetActive(false);
            // Captured in Awake, before OnEnable resizes the panel, so it holds the full authored
            // height.
            this.initialHeight = this.GetComponent<RectTransform>().rect.height;
        }

        private void OnEnable()
        {
            RectTransform panelRect = this.GetComponent<RectTransform>();

            // An index of 0 or below needs no arrow, so the panel shrinks to the viewport height.
            // Otherwise it returns to full height and the arrow is measured.
            if (this.highlightedPositionIndex <= 0)
            {
                this.arrowGuidelineViewport.gameObject.SetActive(false);
                panelRect.sizeDelta = new Vector2(panelRect.rect.width, this.panelViewport.rect.height);
            }
            else
            {
                this.StartCoroutine(this.CalculateArrowLength());

                panelRect.sizeDelta = new Vector2(panelRect.rect.width, this.initialHeight);
            }

            Canvas.ForceUpdateCanvases();
        }

        /// <summary>
        /// Sets the connector guideline to the proper absolute and relative heights to
        /// reach from the viewport to the highlighted image.
        /// </summary>
        private IEnumerator CalculateArrowLength()
        {
            // Needs to wait or else it won't trigger the first time
            yield return new WaitForEndOfFrame();

            // The overall size of the connector arrow, which includes the arrow head
            //   that is otherwise a part of the detached viewport.
            float connectorLength = (((this.horizontalLayoutGroup.GetComponent<RectTransform>().rect.width - this.horizontalLayoutGroup.padding.left - this.horizontalLayoutGroup.padding.right) -
                (this.imageParents[0].rect.width * imageParents.Length)) / this.imageParents.Length - 1f + this.imageParents[0].rect.width) * this.highlightedPositionIndex;

            // connectorLength is one slot pitch times the index. Example: a layout 1000 wide with
            // 50 padding each side and five 150-wide slots gives ((900 - 750) / 5 - 1 + 150) * 3 =
            // 537.
            this.arrowGuidelineViewport.gameObject.SetActive(true);

            // Keeping the arrow body aligned to the first image, and extending to the highlighted one
            this.connectorGuideline.transform.position = new Vector3(this.imageParents[0].transform.position.x, this.connectorGuideline.transform.position.y, this.connectorGuideline.transform.position.z);
            this.connectorGuideline.sizeDelta = new Vector2(connectorLength, this.connectorGuideline.rect.height);

            // Detach the viewport, keeping it behind the images and arrow head
            this.arrowGuidelineViewport.offsetMax = Vector2.zero;
            this.arrowGuidelineViewport.offsetMin = Vector2.zero;
        }
    }
}
