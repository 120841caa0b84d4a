/*
 * Animates up to three response rows as one group between a receded state and a full state. In the
 * receded state the set is scaled to 0.8, every sprite is gray and plant roots are at zero scale;
 * in the full state the scale is 1, the sprites are white and the roots are full size. AddRow
 * clones the row prefabs in order as children, and ToggleAllColliders reaches every span object
 * through those rows. The two public transition methods set from and to values and reset
 * slerpTime. FixedUpdate then advances slerpTime and feeds it through SmoothStep to the set's
 * scale, every child sprite's grey level and every plant root's scale.
 * SetResponseSetToStartingConditions jumps straight to the receded state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix.Span.New
{
    public class ResponseSet : MonoBehaviour
    {
        [SerializeField] private ResponseRow responseRow1;
        [SerializeField] private ResponseRow responseRow2;
        [SerializeField] private ResponseRow responseRow3;
        [SerializeField] private StopZone stopZone;
        /// <summary>
        /// Scales how fast slerpTime advances: at 1 a transition takes about one second, and at 2
        /// about half a second.
        /// </summary>
        [SerializeField] private float slerpAccelerator = 1f;

        /// <summary>
        /// Scale of the whole set while receded. It is both the end of a shrink and the value that
        /// starting conditions and growth begin from.
        /// </summary>
        private const float recedeScale = 0.8f;

        private float slerpTime;
        private bool slerping;

        private float currentScaleFrom;
        private float currentScaleTo;
        private float currentColorFrom;
        private float currentColorTo;
        private float currentPlantScaleFrom;
        private float currentPlantScaleTo;

        public StopZone StopZone => stopZone;

        public List<ResponseRow> ResponseRows { get; private set; }

        public List<NewSpanObject> StimOrder { get; private set; }

        private void Awake()
        {
            ResponseRows = new List<ResponseRow>();
            StimOrder = new List<NewSpanObject>();
        }

        private void FixedUpdate()
        {
            if (slerping)
            {
                AdjustSlerpTime();
                SlerpRowsSizeAndColor(currentScaleFrom, currentScaleTo, currentColorFrom, currentColorTo);
                SlerpPlantGrowth(currentPlantScaleFrom, currentPlantScaleTo);
            }
        }

        /// <summary>
        /// The first, second and third calls clone responseRow1, responseRow2 and responseRow3 in
        /// that order, chosen by how many rows already exist.
        /// </summary>
        public ResponseRow AddRow()
        {
            ResponseRow row = null;

            switch (ResponseRows.Count)
            {
                case 0:
                    row = responseRow1;
                    break;
                case 1:
                    row = responseRow2;
                    break;
                case 2:
                    row = responseRow3;
                    break;
                default:
                    Debug.Log("Cannot add more rows to response object");
                    break;
            }

            var newResponseRow = Instantiate(row, transform);
            ResponseRows.Add(newResponseRow);

            return newResponseRow;
        }

        /// <summary>
        /// Reaches only span objects that were added through AddSpanObject to rows created by
        /// AddRow.
        /// </summary>
        public void ToggleAllColliders(bool toggle)
        {
            foreach (var responseRow in ResponseRows)
            {
                foreach (var spanObject in responseRow.SpanObjects)
                {
                    spanObject.GetComponent<BoxCollider2D>().enabled = toggle;
                }
            }
        }

        public void ShrinkAndDesaturateColors()
        {
            slerping = true;
            slerpTime = 0f;
            currentScaleFrom = 1f;
            currentScaleTo = recedeScale;
            // Color.white.r is 1 and Color.gray.r is 0.5, so the animation carries one channel
            // value between them and applies it equally to red, green and blue.
            currentColorFrom = Color.white.r;
            currentColorTo = Color.gray.r;

            ShrinkPlants();
        }

        public void GrowAndSaturateColors()
        {
            slerping = true;
            slerpTime = 0f;
            currentScaleFrom = recedeScale;
            currentScaleTo = 1f;
            currentColorFrom = Color.gray.r;
            currentColorTo = Color.white.r;

            GrowPlants();
        }

        private void GrowPlants()
        {
            currentPlantScaleFrom = 0f;
            currentPlantScaleTo = 1f;
        }

        private void ShrinkPlants()
        {
            currentPlantScaleFrom = 1f;
            currentPlantScaleTo = 0f;
        }

        /// <summary>
        /// With slerpAccelerator 1 and a fixed step of 0.02, slerpTime rises by 0.02 per tick, so
        /// about 50 ticks reach 1.
        /// </summary>
        private void AdjustSlerpTime()
        {
            if (slerpTime <= 1f)
            {
                slerpTime += Time.deltaTime * slerpAccelerator;
            }
            else
            {
                slerpTime = 1f;
                slerping = false;
            }
        }

        private void SlerpRowsSizeAndColor(float scaleFrom, float scaleTo, float colorFrom, float colorTo)
        {
            // SmoothStep clamps its third argument to between 0 and 1, so a slerpTime past 1
            // yields exactly the target. It also eases in and out; for example, at slerpTime 0.5 a
            // shrink gives scale 0.9.
            var slerpedValue = Mathf.SmoothStep(scaleFrom, scaleTo, slerpTime);
            transform.localScale = new Vector3(slerpedValue, slerpedValue, slerpedValue);
            if (slerpTime > 1f)
            {
                slerpTime = 1f;
            }

            // Fetched every tick, so the set's own sprites and all descendant sprites, plant
            // sprites included, take the same grey level, with alpha reset to 1.
            var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            foreach (var renderer in spriteRenderers)
            {
                var slerpedColorValue = Mathf.SmoothStep(colorFrom, colorTo, slerpTime);
                renderer.color = new Color(slerpedColorValue, slerpedColorValue, slerpedColorValue);
                if (slerpTime > 1f)
                {
                    slerpTime = 1f;
                }
            }
        }

        private void SlerpPlantGrowth(float scaleFrom, float scaleTo)
        {
            // Animates each plant's Root, not the plant itself. A shrink takes roots from 1 to 0
            // while the set itself goes only from 1 to 0.8.
            var spanObjects = GetComponentsInChildren<NewSpanObject>();
            foreach (var plant in spanObjects)
            {
                var slerpedValue = Mathf.SmoothStep(scaleFrom, scaleTo, slerpTime);
                plant.Root.transform.localScale = new Vector3(slerpedValue, slerpedValue, slerpedValue);
                if (slerpTime > 1f)
                {
                    slerpTime = 1f;
                }
            }
        }

        /// <summary>
        /// Sets values directly without touching slerping, so a transition still running would
        /// overwrite them on its next FixedUpdate.
        /// </summary>
        public void SetResponseSetToStartingConditions()
        {
            SetPlantsToStartingConditions();
            SetRowToStartingConditions();
        }

        private void SetPlantsToStartingConditions()
        {
            var spanObjects = GetComponentsInChildren<NewSpanObject>();
            foreach (var plant in spanObjects)
            {
                plant.Root.transform.localScale = new Vector3(0f, 0f, 0f);
            }
        }

        private void SetRowToStartingConditions()
        {
            transform.localScale = new Vector3(recedeScale, recedeScale, recedeScale);
            var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            foreach (var renderer in spriteRenderers)
            {
                // Color.gray is 0.5 on each channel, matching the colour GrowAndSaturateColors
                // starts from.
                renderer.color = Color.gray;
            }
        }
    }
}
