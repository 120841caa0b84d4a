/*
 * On Awake, applies the simple image style from the context's "skin" SkinManager, if one is
 * registered, through CoreStyledImage.ApplyStyle.
 */
using CoreSkin;
using UnityEngine;

namespace CoreStyle.Components {
    public class AutoStyledImage : CoreStyledImage {
        void Awake() {
            if (GlobalServiceProvider.TryGetResourceFromContext<SkinManager>(
                    GlobalServiceProvider.GetContextId(this), "skin", out var skinMgr))
                ApplyStyle(skinMgr.Skin.styleSet);
        }
    }
}
