/*
 * A clickable plant stimulus whose sprites start hidden behind a sprite mask, are revealed when
 * initialized, and can float away and later be restored. Awake caches every child SpriteRenderer
 * once and makes them visible only inside a mask on the "Middle" sorting layer. InitializePlant
 * and BringSpritesToFrontAndShow later work on that cached array. Mouse presses go to the stored
 * callback only while the BoxCollider2D is enabled. Setting goingUp makes FixedUpdate lift the
 * object and disable that collider until ResetPosition puts it back at the local position captured
 * in Start.
 */
using System.Collections.Generic;
using DorbeDex.Garrerix.Span.Scene;
using UnityEngine;
using UnityEngine.Serialization;

namespace DorbeDex.Garrerix.Span.New
{
    public class NewSpanObject : MonoBehaviour
    {
        public enum SpanPlantNumber
        {
            Plant0,
            Plant1,
            Plant2,
            Plant3,
            Plant4,
            Plant5,
            Plant6,
            Plant7
        }

        [SerializeField] private List<GameObject> foliageComponents;
        [SerializeField] private GameObject stem;
        [SerializeField] private GameObject root;
        [SerializeField] private Bubble bubble;
        /// <summary>
        /// FormerlySerializedAs lets values saved under the old name plantNumber load into
        /// stimNumber.
        /// </summary>
        [FormerlySerializedAs("plantNumber")] [SerializeField] private SpanPlantNumber stimNumber;

        public int arrangementPosition = -1;

        public bool goingUp;

        private System.Action<NewSpanObject> clickResponse;

        // For rendering properties
        private SpriteRenderer[] spriteRenderers;
        private Vector3 originalPosition;

        public GameObject Root => root;

        public Bubble Bubble => bubble;

        public SpanPlantNumber StimNumber => stimNumber;

        private void Awake()
        {
            // The renderers are gathered once, so sprites added under this object later are not
            // masked, revealed or brought to the front by the methods below.
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;

                spriteRenderer.sortingLayerName = "Middle";
            }
        }

        private void Start()
        {
            // Captured in Start, so ResetPosition returns to the local position the object had at
            // its first frame, not wherever it was placed afterwards.
            originalPosition = transform.localPosition;
        }

        private void FixedUpdate()
        {
            if (goingUp)
            {
                MoveUpwards();
            }
        }

        /// <summary>
        /// Relies on the array filled in Awake. Clearing the mask interaction makes the sprites
        /// show in full instead of only inside the mask.
        /// </summary>
        public void InitializePlant(System.Action<NewSpanObject> clickResponse)
        {
            this.clickResponse = clickResponse;

            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.maskInteraction = SpriteMaskInteraction.None;
            }
        }

        private void ClickResponse()
        {
            clickResponse(this);
        }

        /// <summary>
        /// Unity calls this when the mouse is pressed over this object's collider. The enabled
        /// check makes a rising object, or one whose collider was switched off by
        /// ResponseSet.ToggleAllColliders, ignore presses.
        /// </summary>
        private void OnMouseDown()
        {
            if (GetComponent<BoxCollider2D>().enabled)
            {
                ClickResponse();
            }
        }

        public void ResetPosition()
        {
            transform.localPosition = originalPosition;
            GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// The collider is disabled on every step. The object moves at 30 units per second along
        /// its own up axis until its world y reaches 100. For example, starting from y = 10 with no
        /// rotation, it stops after about 3 seconds.
        /// </summary>
        private void MoveUpwards()
        {
            GetComponent<BoxCollider2D>().enabled = false;

            if (transform.position.y < 100f)
            {
                gameObject.transform.Translate(Vector2.up * Time.deltaTime * 30f);
            }
            else
            {
                goingUp = false;
            }
        }

        /// <summary>
        /// Order 999 on the "Front" layer draws these sprites above any sprite on that layer with a
        /// lower order.
        /// </summary>
        public void BringSpritesToFrontAndShow()
        {
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.maskInteraction = SpriteMaskInteraction.None;
                spriteRenderer.sortingLayerName = "Front";
                spriteRenderer.sortingOrder = 999;
            }
        }
    }
}
