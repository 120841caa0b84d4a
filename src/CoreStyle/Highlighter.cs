/*
 * Mirrors a tutorial highlight overlay in the style system. HighlighterData and
 * HighlighterHoleData copy settings from a HighlightHolesConfig and a HighlightHole, and the proxy
 * components stand in for those in the editor. HighlighterProxy runs in edit mode and resizes its
 * hole proxies every frame. When forceRadius is set it uses its own radius for all of them. It
 * also clears the target image's color each frame.
 */
using CoreTutorial;
using LeTai.Asset.TranslucentImage;
using UnityEngine;
using UnityEngine.UI;
using AV;
using System.Collections.Generic;
using CoreStyle;

namespace CoreStyle
{
    [System.Serializable]
    public class HighlighterData : CoreComponentData
    {
        public Color screenColor = new Color(0, 0, 0, 0.5f);
        public float fadeAmount = 0f;
        public float blurSize = 0.03f;
        public bool forceRadius = true;
        public float radius = 80;

        public HighlighterData(HighlightHolesConfig highlighter, ComponentInfo info)
        {
            SetInfo(info);
            screenColor = highlighter.screenColor;
            fadeAmount = highlighter.fadeAmount;
            blurSize = highlighter.blurSize;
            forceRadius = highlighter.forceRadius;
            radius = highlighter.radius;
        }
    }

    [System.Serializable]
    public class HighlighterHoleData : CoreComponentData
    {
        public float radius = 0.05f;

        public HighlighterHoleData(HighlightHole hole, ComponentInfo info)
        {
            SetInfo(info);
            radius = hole.radius;
        }
    }

    public class HighlighterHoleProxy : StyledContainer
    {
        public float radius = 0.05f;
        public RectTransform proxyImage;

        public override string GetComponentType()
        {
            return "HighlightHole";
        }

        public void UpdateSize(float useRadius, Vector2 containerSize)
        {
            // The container width cancels out, so the side equals twice the radius. For example,
            // radius 80 with width 3000 gives 3000 * (160 / 3000) = 160.
            float size = containerSize.x * ((useRadius * 2) / containerSize.x);
            proxyImage.sizeDelta = new Vector2(size, size);
        }
    }

    [ExecuteInEditMode]
    public class HighlighterProxy : StyledContainer
    {
        public UnityEngine.UI.Image targetImage;
        public Color screenColor = new Color(0, 0, 0, 0.5f);
        public float fadeAmount = 0f;
        public float blurSize = 0.03f;
        public bool forceRadius = true;
        public float radius = 80;
        public List<HighlighterHoleProxy> holes;
        /// <summary>
        /// Fully transparent. Update assigns it every frame, so the target image shows nothing
        /// while this component is enabled.
        /// </summary>
        private Color clearColor = new Color(0, 0, 0, 0);

        public override string GetComponentType()
        {
            return "HighlightHolesConfig";
        }

        private void Update()
        {
            UpdateHoles();

            targetImage.color = clearColor;
        }


        private void UpdateHoles()
        {
            if (holes == null) return;

            foreach (var item in holes)
            {
                var useRadius = forceRadius ? radius : item.radius;
                // Passes a fixed 3000 by 3000 container. Only the width feeds UpdateSize's
                // formula, where it cancels.
                item.UpdateSize(useRadius, new Vector2(3000f, 3000f));
            }
        }
    }
}
