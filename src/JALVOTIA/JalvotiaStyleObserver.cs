/*
 * Base for the style observers: it resolves a JalvotiaStylesSet, then runs the overridable
 * ApplyStyle each LateUpdate while that set allows dynamic updates, and on every OnStyleChanged
 * call. ExecuteInEditMode makes this run in the editor too.
 */
using DG.Tweening;
using Michsky.MUIP;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace JALVOTIA
{
    [ExecuteInEditMode]
    public class JalvotiaStyleObserver : MonoBehaviour, IJalvotiaStyleObserver
    {
        public JalvotiaStylesSet _styleSet;

        public string styleKey = "";

        protected bool _hasStyleSet;

        public bool log = false;

        private void Awake()
        {
            try
            {
                if (_styleSet == null)
                {
                    // Resources.Load returns null when the asset is missing; the StyleSet read
                    // then throws, and the catch below logs it.
                    JalvotiaStyle jalvotiaStyle = Resources.Load<JalvotiaStyle>("JALVOTIA/JalvotiaStyle");
                    _styleSet = jalvotiaStyle.StyleSet;
                }
            }
            catch
            {
                Debug.Log("<b>[JalvotiaStyleObserver]</b> No JalvotiaStyleSet, assign it manually.", this);
            }
        }

        private void LateUpdate()
        {
            if (_styleSet != null && _styleSet.enableDynamicUpdate)
            {
                ApplyStyle();
            }
        }

        public void OnStyleChanged(JalvotiaStylesSet styleSet)
        {
            ApplyStyle();
        }

        protected virtual void ApplyStyle()
        {
        }
    }
}
