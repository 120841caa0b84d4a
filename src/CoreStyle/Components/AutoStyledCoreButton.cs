/*
 * On Awake, fetches the context's SkinManager under the "skin" key and, when present, styles the
 * button from its style set through CoreStyledButton.ApplyStyle.
 */
using UnityEngine;

namespace CoreStyle.Components {
    public class AutoStyledCoreButton : CoreStyledButton {
        void Awake() {
            if (GlobalServiceProvider.TryGetResourceFromContext<CoreSkin.SkinManager>(
                    GlobalServiceProvider.GetContextId(this), 
                    "skin", 
                    out var skinMgr)
            ) ApplyStyle(skinMgr.Skin.styleSet);
        }
    }
}
