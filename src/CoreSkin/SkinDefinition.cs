/*
 * Asset that bundles a legacy skin id with a tutorial resource-set provider and a style set;
 * SkinManager loads one by id.
 */
using CoreStyle;
using UnityEngine;

namespace CoreSkin {
    [CreateAssetMenu(fileName = "SkinDefinition", menuName = "Skinning/Skin Definition")]
    public class SkinDefinition : ScriptableObject
    {
        [SerializeField]
        public SkinManager.LegacySkinID skinID;
        [SerializeField]
        public CoreResourceSetProvider tutorialResourceSetProvider;
        [SerializeField]
        public CoreStyleSet styleSet;
    }
}
