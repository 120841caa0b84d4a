/*
 * On Awake, fetches the context's SkinManager under "skin" and, if present, applies the matching
 * font style to the text through the inherited ApplyStyle.
 */
using CoreSkin;
using UnityEngine;

namespace CoreStyle.Components {
    public class AutoStyledFont : CoreStyledFont {
        void Awake() {
            if (GlobalServiceProvider.TryGetResourceFromContext<SkinManager>(
                    GlobalServiceProvider.GetContextId(this), 
                    "skin", 
                    out var skinMgr)
            ) ApplyStyle(skinMgr.Skin.styleSet);
        }
    }
}
