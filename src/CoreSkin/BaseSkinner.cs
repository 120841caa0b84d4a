/*
 * Base for the skinners: ApplySkin looks up the SkinManager registered under "skin" for the
 * skinnable's context and caches its NewSkin in skin, which subclasses read after calling
 * base.ApplySkin. If the lookup fails, skin keeps whatever it held before.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CoreStyle;
using CoreSkin;

namespace CoreSkin
{
    public class BaseSkinner : ISkinner
    {
        protected ISkin skin;

        protected void GetSkin(MonoBehaviour skinnable)
        {
            if (GlobalServiceProvider.TryGetResourceFromContext<SkinManager>(GlobalServiceProvider.GetContextId(skinnable), "skin", out var skinManager))
            {
                skin = skinManager.NewSkin;
            }
        }

        public virtual void ApplySkin(ISkinnable skinnable)
        {
            GetSkin(skinnable as MonoBehaviour);
        }
    }
}
