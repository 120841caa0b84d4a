/*
 * Plain object, not a component, holding outline settings for a GeneralOutlineFeedbackSkinner.
 * Having no scene context of its own, SkinOutlineFeedback takes a MonoBehaviour from the caller
 * and passes it to the skinner along with this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableOutlineFeedback : ISkinnableGeneralFeedback
    {
        public string Selector { get; private set; } = "default";

        public Sprite sprite;
        public Image.Type type;
        public Color color = Color.white;
        public bool keepAspectRatio;
        public Material material;
        public float pixelPerUnitMultiplier;

        public bool FeedbackOutlineOverridenBySkin = false;

        private GeneralOutlineFeedbackSkinner skinner = new GeneralOutlineFeedbackSkinner();

        public void SkinOutlineFeedback(MonoBehaviour monobehaviour)
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.SkinOutlineFeedback(this, monobehaviour);
        }

        /// <summary>
        /// Call before SkinOutlineFeedback; an empty key makes that call return without skinning.
        /// </summary>
        public void SetSelector(string key)
        {
            Selector = key;
        }
    }
}
