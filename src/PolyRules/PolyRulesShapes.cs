using System;
using System.Collections.Generic;
using LightJson;
using UnityEngine;
using UnityEngine.UI;

namespace PolyRules
{
    /// <summary>The outline of a stimulus shape.</summary>
    public enum ShapeType
    {
        Circle,
        Square,
        Triangle,
        Diamond,
        Star,
        Hexagon,
    }

    /// <summary>The fill colour of a stimulus shape.</summary>
    public enum ShapeColor
    {
        Red,
        Green,
        Blue,
        Yellow,
        Purple,
        Orange,
    }

    /// <summary>The fill pattern of a stimulus shape.</summary>
    public enum ShapeTexture
    {
        Solid,
        Striped,
        Dotted,
        Checkered,
    }

    /// <summary>
    /// Everything needed to draw one stimulus shape: outline, colour, pattern, size, number of
    /// child shapes inside it, and a vertical offset.
    /// </summary>
    public class ShapeBuildInstructions
    {
        public ShapeType Shape;
        public ShapeColor InnerColor;
        public ShapeTexture Texture;
        public float SizeMultiplier = 1f;
        public int ChildCount;
        /// <summary>Vertical offset from the shape's home position, in canvas units.</summary>
        public float Position;

        /// <summary>A new plain shape: a solid red circle of size 1 without children.</summary>
        public static ShapeBuildInstructions GenericShape => new ShapeBuildInstructions();

        public ShapeBuildInstructions Clone() => (ShapeBuildInstructions)MemberwiseClone();

        public JsonObject ToJson() => new JsonObject
        {
            { "Shape", Shape.ToString() },
            { "InnerColor", InnerColor.ToString() },
            { "Texture", Texture.ToString() },
            { "SizeMultiplier", SizeMultiplier },
            { "ChildCount", ChildCount },
            { "Position", Position },
        };

        public static Color ToUnityColor(ShapeColor color)
        {
            switch (color)
            {
                case ShapeColor.Red: return new Color(0.9f, 0.2f, 0.2f);
                case ShapeColor.Green: return new Color(0.2f, 0.8f, 0.3f);
                case ShapeColor.Blue: return new Color(0.2f, 0.4f, 0.9f);
                case ShapeColor.Yellow: return new Color(0.95f, 0.85f, 0.2f);
                case ShapeColor.Purple: return new Color(0.6f, 0.3f, 0.8f);
                default: return new Color(1f, 0.6f, 0.1f);
            }
        }
    }

    /// <summary>
    /// A partial description of a shape: each property that is set fixes that feature, each unset
    /// one leaves it free. Used for a dataset's default shape, for each trial's stimulus, and for
    /// the properties a correct (go) stimulus has.
    /// </summary>
    public class PolyRulesPropertySet
    {
        public ShapeType? Shape;
        public ShapeColor? InnerColor;
        public ShapeTexture? Texture;
        public float? SizeMultiplier;
        public int? ChildCount;
        public float? Position;

        /// <summary>
        /// Writes the set properties onto the instructions. With onlySetValues false, the unset
        /// ones are reset to the generic shape's values.
        /// </summary>
        public void ApplyTo(ShapeBuildInstructions instructions, bool onlySetValues)
        {
            var generic = ShapeBuildInstructions.GenericShape;
            if (Shape.HasValue || !onlySetValues) instructions.Shape = Shape ?? generic.Shape;
            if (InnerColor.HasValue || !onlySetValues) instructions.InnerColor = InnerColor ?? generic.InnerColor;
            if (Texture.HasValue || !onlySetValues) instructions.Texture = Texture ?? generic.Texture;
            if (SizeMultiplier.HasValue || !onlySetValues) instructions.SizeMultiplier = SizeMultiplier ?? generic.SizeMultiplier;
            if (ChildCount.HasValue || !onlySetValues) instructions.ChildCount = ChildCount ?? generic.ChildCount;
            if (Position.HasValue || !onlySetValues) instructions.Position = Position ?? generic.Position;
        }

        /// <summary>True when every set property equals the shape's; an empty set matches anything.</summary>
        public bool Matches(ShapeBuildInstructions instructions)
        {
            return (!Shape.HasValue || Shape.Value == instructions.Shape)
                && (!InnerColor.HasValue || InnerColor.Value == instructions.InnerColor)
                && (!Texture.HasValue || Texture.Value == instructions.Texture)
                && (!SizeMultiplier.HasValue || Mathf.Approximately(SizeMultiplier.Value, instructions.SizeMultiplier))
                && (!ChildCount.HasValue || ChildCount.Value == instructions.ChildCount);
        }

        /// <summary>
        /// Reads the keys Shape, InnerColor, Texture (enum names), SizeMultiplier, ChildCount and
        /// Position; absent or null keys stay unset. A bad value is logged and left unset.
        /// </summary>
        public static PolyRulesPropertySet FromJson(JsonObject json)
        {
            var set = new PolyRulesPropertySet();
            if (json == null) return set;
            foreach (var (key, value) in json)
            {
                if (value.IsNull) continue;
                try
                {
                    switch (key)
                    {
                        case "Shape": set.Shape = Enum.Parse<ShapeType>(value.AsString); break;
                        case "InnerColor": set.InnerColor = Enum.Parse<ShapeColor>(value.AsString); break;
                        case "Texture": set.Texture = Enum.Parse<ShapeTexture>(value.AsString); break;
                        case "SizeMultiplier": set.SizeMultiplier = (float)value.AsNumber; break;
                        case "ChildCount": set.ChildCount = value.AsInteger; break;
                        case "Position": set.Position = (float)value.AsNumber; break;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return set;
        }
    }

    /// <summary>
    /// Draws a stimulus shape from its build instructions: a body image tinted with the shape's
    /// colour and scaled by its size, with one smaller child image per child shape.
    /// </summary>
    public class Shape : MonoBehaviour
    {
        /// <summary>The instructions of the last build; null before the first.</summary>
        public ShapeBuildInstructions Instructions { get; private set; }

        public void BuildShape(ShapeBuildInstructions instructions, float scale = 1f)
        {
            Instructions = instructions;
            if (instructions == null) return;

            var body = new GameObject(instructions.Shape.ToString(), typeof(RectTransform));
            body.transform.SetParent(transform, false);
            var image = body.AddComponent<Image>();
            image.color = ShapeBuildInstructions.ToUnityColor(instructions.InnerColor);
            body.transform.localScale = Vector3.one * (instructions.SizeMultiplier * scale);

            for (int i = 0; i < instructions.ChildCount; i++)
            {
                var child = new GameObject("Child" + i, typeof(RectTransform));
                child.transform.SetParent(body.transform, false);
                child.AddComponent<Image>().color = Color.white;
                child.transform.localScale = Vector3.one * 0.25f;
            }
        }

        /// <summary>Destroys every child object, so the next build starts empty.</summary>
        public void DestroyChildren()
        {
            var children = new List<GameObject>();
            foreach (Transform child in transform)
            {
                children.Add(child.gameObject);
            }
            foreach (var child in children)
            {
                Destroy(child);
            }
        }
    }
}
