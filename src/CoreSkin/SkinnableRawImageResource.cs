/*
 * Plain object holding a texture, color and material for a GeneralRawImageResourceSkinner. The
 * owner sets a selector and then calls SkinRawImageResource with a MonoBehaviour, since this class
 * is not one; an empty selector makes that call do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableRawImageResource : ISkinnableImageResource
    {
        public string Selector { get; private set; } = "default";

        public Texture2D texture;
        public Color color = Color.white;
        public Material material;

        public bool ImageResourceOverridenBySkin = false;

        private GeneralRawImageResourceSkinner skinner = new GeneralRawImageResourceSkinner();

        public void SkinRawImageResource(MonoBehaviour monobehaviour)
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.SkinRawImageResource(this, monobehaviour);
        }

        public void SetSelector(string key)
        {
            Selector = key;
        }
    }
}
