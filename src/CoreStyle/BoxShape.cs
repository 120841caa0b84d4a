/*
 * Holds rounded-box shape settings in two forms. BoxShapeData copies a LeanBox's color, radius,
 * blur, thickness and inflate into a serializable snapshot. StyleBoxShape keeps the same values as
 * a ScriptableObject style asset, and KeyedStyleBoxShape maps those assets by string key.
 */
using UnityEngine;
using Lean.Gui;
using DG.Tweening;
using LightJson;

namespace CoreStyle
{
    [System.Serializable]
    public class BoxShapeData
    {
        public bool isPartOfPrefab;
        public Color color;
        public float inflate;
        public float radius = 30;
        public float blur = 0.5f;
        public float thickness = -1;


        /// <summary>
        /// Copies each visual property from the live LeanBox, replacing the field defaults.
        /// isPartOfPrefab is not set here and stays false.
        /// </summary>
        public BoxShapeData(LeanBox shape)
        {
            color = shape.color;
            radius = shape.Radius;
            blur = shape.Blur;
            thickness = shape.Thickness;
            inflate = shape.Inflate;
        }
    }

    [CreateAssetMenu(fileName = "BoxShape", menuName = "Style Assets/Component/Shape/Box", order = 1)]
    public class StyleBoxShape : ScriptableObject, ICoreStyle
    {
        public Color color;
        public float inflate;

        public float radius = 30;

        public float blur = 0.5f;
        public float thickness = -1;

        public string Id { get; set; }

        public JsonObject ToJson()
        {
            return null;
        }

        public void ApplyJson(JsonObject jsonObject)
        {
        }
    }

    [System.Serializable]
    public class KeyedStyleBoxShape : KDictionary<string, StyleBoxShape>
    {
    }

}
