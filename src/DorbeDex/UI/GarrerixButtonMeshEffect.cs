/*
 * Replaces a simple Image quad with a stylized button mesh: an outline whose corners are displaced
 * by per-corner scales, a border band split into two colored L-shaped strips, an interior fan that
 * can blend highlight colors toward a center, and a shadow that is transparent when off. Awake
 * precomputes a fixed 66-entry index list, and ModifyMesh writes 29 vertices in the exact order
 * those indices expect. Setters and randomizers change the parameters and mostly call MarkChanged
 * so the Image rebuilds. StashState and PopStash save and restore offsets and colors around
 * temporary changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace DorbeDex.UI
{
    [RequireComponent(typeof(Image))]
    public class GarrerixButtonMeshEffect : BaseMeshEffect
    {
        [Header("Garrerix Button Properties")]
        [SerializeField] public Color borderTopColor = new Color(0.219607843f, 0.333333333f, 0.654901961f);
        [SerializeField] public Color borderBottomColor = new Color(0.211764706f, 0.458823529f, 0.603921569f);
        [SerializeField] public Color internalColor = new Color(0.145098039f, 0.117647059f, 0.4f);
        /// <summary>
        /// Largest distance, in units, that a corner's outer point moves on each axis; with the
        /// default 30, a scale of 0.4 moves it 12 units.
        /// </summary>
        [SerializeField] protected float cornerOffsetRange = 30f;

        // 8 factors for determining corner offsets
        [SerializeField] public VertexModifiers[] cornerOffsets = new VertexModifiers[4];

        /// <summary>
        /// Each scale sets the border width for that corner and axis between borderWidthMin and
        /// borderWidthMin + borderWidthRange; with the defaults 10 and 20, a scale of 0.5 gives 20.
        /// </summary>
        [Tooltip("8 factors for determining border width")]
        [SerializeField] public VertexModifiers[] internalCornerOffsets = new VertexModifiers[4];
        [Header("Border")]
        [SerializeField] protected float borderWidthMin = 10f;
        [SerializeField] protected float borderWidthRange = 20f;

        // Force top header since Unity likes to start a new box here.
        [Header("Highlight")]
        [SerializeField] protected bool highlightActive;
        /// <summary>
        /// Needs at least four entries while highlightActive is set; each entry tints the interior
        /// color at the matching inner corner.
        /// </summary>
        [SerializeField] public Color[] highlightCornerColors;
        [SerializeField] public Color highlightCenterColor = new Color(1f, 1f, 1f);

        [Header("Shadow")]
        [SerializeField] public bool drawShadow;
        [SerializeField] public Color shadowColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] public Vector2 shadowOffset = new Vector2(2f, -4f);

        // Stashing (useful for lighting or other random variation)
        private bool stashActive = false;
        private Color borderTopColorStash;
        private Color borderBottomColorStash;
        private Color internalColorStash;
        /// <summary>
        /// VertexModifiers is a struct, so copying array elements into the stash stores independent
        /// values.
        /// </summary>
        private VertexModifiers[] cornerOffsetStash = new VertexModifiers[4];
        private VertexModifiers[] internalCornerOffsetStash = new VertexModifiers[4];

        // Generic lists for construction and indexing
        private List<UIVertex> vertList = new List<UIVertex>();
        /// <summary>
        /// Capacities match the fixed layout of 29 vertices and 66 indices per rebuild.
        /// </summary>
        private List<UIVertex> constructedVertList = new List<UIVertex>(29);
        private List<int> constructedIndexList = new List<int>(66);

        // Offsets for positioning the graphic and its shadow
        private Vector3 graphicOffset;
        /// <summary>
        /// Set only through SetOffsets; graphicOffset shifts the whole button, while
        /// shadowAdjustment moves the shadow by the opposite amount.
        /// </summary>
        private Vector3 shadowAdjustment;
        /// <summary>
        /// When set, the top and bottom border colors trade places.
        /// </summary>
        private bool swapBorders = false;

        /// <summary>
        /// Setting this does not mark the mesh dirty, so the change appears only after MarkChanged
        /// or another rebuild.
        /// </summary>
        public float CornerOffsetRange
        {
            set { cornerOffsetRange = value; }
            get { return cornerOffsetRange; }
        }

        // Struct for holding info
        [System.Serializable]
        public struct VertexModifiers
        {
            [Range(0f, 1f)] public float scaleX;
            [Range(0f, 1f)] public float scaleY;
        }

        /// <summary>
        /// Builds the index list once and ModifyMesh reuses it on every rebuild, so the vertex
        /// order written there must match the offsets used here.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Initialize our cached vertex construct (just to ensure we only do this once).
            // There's a disconnect between the references, but they should all be unique vert references.
            List<int> squareEdges = new List<int>(24);
            // Each pass adds two triangles between base corners 0-3 and outer corners 4-7, e.g.
            // (0, 4, 1) and (0, 7, 4) for i = 0, so eight triangles span the band between the
            // original rectangle and the displaced outline.
            for(int i = 0; i < 4; ++i)
            {
                squareEdges.Add(i);
                squareEdges.Add(i + 4);
                squareEdges.Add((i + 1) % 4);

                squareEdges.Add(i);
                squareEdges.Add((i + 3) % 4 + 4);
                squareEdges.Add(i + 4);
            }

            // Over three outer and inner vertex pairs, these twelve indices form two quads, giving
            // a strip that bends at the middle pair.
            List<int> borderQuadIndices = new List<int>(12) {
                0, 1, 3, 2, 0, 3,
                2, 3, 5, 4, 2, 5
            };

            // A fan of four triangles around local vertex 4, the hub, through local vertices 0-3.
            List<int> leftTriangleIndices = new List<int>(12) {
                4, 0, 3, 4, 3, 2,
                4, 2, 1, 4, 1, 0
            };

            List<int> fillTriangleIndices = new List<int>(6) { 0, 3, 1, 1, 3, 2 };

            constructedIndexList.Clear();

            // fill tris
            for(int i = 0; i < fillTriangleIndices.Count; ++i) {
                // Base 25 addresses the four shadow vertices, so the shadow quad is drawn first
                // and lies beneath everything else.
                constructedIndexList.Add(25 + fillTriangleIndices[i]);
            }

            // border grid edges
            for(int i = 0; i < squareEdges.Count; ++i) {
                // These vertices are all Color.clear, so this band is drawn transparent.
                constructedIndexList.Add(squareEdges[i]);
            }

            // bottom quad
            for(int i = 0; i < borderQuadIndices.Count; ++i) {
                // Base 8 selects the pairs for corners 3, 0 and 1 in outsideColors; base 14 below
                // selects corners 1, 2 and 3 in borderColors.
                constructedIndexList.Add(8 + borderQuadIndices[i]);
            }

            // top left quad
            for(int i = 0; i < borderQuadIndices.Count; ++i) {
                constructedIndexList.Add(14 + borderQuadIndices[i]);
            }

            // Left quad
            for(int i = 0; i < leftTriangleIndices.Count; ++i) {
                // Base 20 makes the hub the center vertex 24, surrounded by inner corners 20-23.
                constructedIndexList.Add(20 + leftTriangleIndices[i]);
            }
        }

        /// <summary>
        /// Writes vertices in the order the index list expects: base corners 0-3, outer corners
        /// 4-7, two border strips 8-13 and 14-19, inner corners 20-23, center 24 and shadow corners
        /// 25-28.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
            if(!IsActive())
                return;

            vh.GetUIVertexStream(vertList);

            // Sanity check against invalid configurations.
            if(vertList.Count != 6)
            {
                Debug.LogError("VertCount:" + vertList.Count + " name:" + gameObject.name);
                vertList.Clear();
                return;
            }

            // Initialize list
            vh.Clear();

            // Shadow Params
            Vector3 shadowOffset = this.shadowOffset;
            // Shadow points come from outer points that already include graphicOffset, so
            // subtracting it keeps the shadow still while the graphic moves; with shadowOffset (2,
            // -4) and graphicOffset (0, -3), the effective shift is (2, -1), and the shadow lands
            // at its base position plus (2, -4).
            shadowOffset -= graphicOffset + shadowAdjustment;
            // With the shadow off, its vertices are still emitted but transparent, which keeps the
            // 29-vertex layout fixed.
            Color shadowColor = drawShadow ? vertList[0].color * this.shadowColor : Color.clear;

            // Border colors
            Color borderTopColor = swapBorders ? this.borderBottomColor : this.borderTopColor;
            Color borderBottomColor = swapBorders ? this.borderTopColor : this.borderBottomColor;

            // Every color here is multiplied by the incoming vertex color, so the Image's color
            // tints the whole button.
            Color[] outsideColors = new Color[4] {
                borderTopColor * vertList[0].color,
                borderTopColor * vertList[0].color,
                borderTopColor * vertList[0].color,
                borderTopColor * vertList[0].color
            };

            Color[] borderColors = new Color[4] {
                borderBottomColor * vertList[0].color,
                borderBottomColor * vertList[0].color,
                borderBottomColor * vertList[0].color,
                borderBottomColor * vertList[0].color
            };

            Color[] internalColors;
            Color insideCenterColor;
            // Highlighting tints each inner corner separately, so the interior fan blends from the
            // corner colors toward the center color.
            if(highlightActive)
            {
                internalColors = new Color[4] {
                    internalColor * vertList[0].color * highlightCornerColors[0],
                    internalColor * vertList[0].color * highlightCornerColors[1],
                    internalColor * vertList[0].color * highlightCornerColors[2],
                    internalColor * vertList[0].color * highlightCornerColors[3]
                };

                insideCenterColor = internalColor * vertList[0].color * highlightCenterColor;
            }
            else
            {
                internalColors = new Color[4] {
                    internalColor * vertList[0].color,
                    internalColor * vertList[0].color,
                    internalColor * vertList[0].color,
                    internalColor * vertList[0].color
                };

                insideCenterColor = internalColor * vertList[0].color;
            }

            // Construct Triangle
            List<UIVertex> cv = constructedVertList;
            // In a two-triangle quad stream, positions 1, 2, 4 and 5 are the four distinct
            // corners; positions 0 and 3 repeat them.
            cv.Add(new UIVertex { position = vertList[1].position + graphicOffset, color = Color.clear });
            cv.Add(new UIVertex { position = vertList[2].position + graphicOffset, color = Color.clear });
            cv.Add(new UIVertex { position = vertList[4].position + graphicOffset, color = Color.clear });
            cv.Add(new UIVertex { position = vertList[5].position + graphicOffset, color = Color.clear });

            // Construct Vertex Grid
            Vector2[] outerPoints = new Vector2[4];
            Vector2[] innerPoints = new Vector2[4];

            float directionGlobalH = 0f;
            float directionGlobalV = 0f;

            Vector3 offsetPosition = new Vector3();
            Vector2 borderOffset = new Vector2();

            // Tracing points counter clockwise from 0 in the top right, to 1 in the top left, 2 bottom left, 3 bottom right.
            for(int i = 0; i < 4; ++i) {
                switch(i) {
                    case 0:
                        directionGlobalH = 1;
                        directionGlobalV = -1;
                        break;
                    case 1:
                        directionGlobalH = -1;
                        directionGlobalV = -1;
                        break;
                    case 2:
                        directionGlobalH = -1;
                        directionGlobalV = 1;
                        break;
                    case 3:
                        directionGlobalH = 1;
                        directionGlobalV = 1;
                        break;
                }

                offsetPosition.x = (directionGlobalH * (cornerOffsetRange * cornerOffsets[i].scaleX));
                offsetPosition.y = (directionGlobalV * (cornerOffsetRange * cornerOffsets[i].scaleY));

                outerPoints[i] = cv[i].position + offsetPosition;
                // The border offset uses the same signs, so each inner point lies further along
                // the outer point's direction; with min 10, range 20 and a scale of 0.5, it sits
                // 20 units away on that axis.
                borderOffset.x = (directionGlobalH * (borderWidthMin + borderWidthRange * internalCornerOffsets[i].scaleX));
                borderOffset.y = (directionGlobalV * (borderWidthMin + borderWidthRange * internalCornerOffsets[i].scaleY));
                innerPoints[i] = outerPoints[i] + borderOffset;
            }

            // Add border grid
            for(int i = 0; i < 4; ++i) {
                cv.Add(new UIVertex { position = outerPoints[i], color = Color.clear });
            }

            for(int i = 0; i < 3; ++i) {
                // Pairs for corners 3, 0 and 1 become vertices 8-13 in outsideColors; the next
                // loop adds corners 1, 2 and 3 as 14-19 in borderColors, so corners 1 and 3 each
                // get two differently colored copies.
                cv.Add(new UIVertex { position = outerPoints[(i + 3) % 4], color = outsideColors[(i + 3) % 4] });
                cv.Add(new UIVertex { position = innerPoints[(i + 3) % 4], color = outsideColors[(i + 3) % 4] });
            }

            for(int i = 0; i < 3; ++i) {
                cv.Add(new UIVertex { position = outerPoints[i + 1], color = borderColors[i + 1] });
                cv.Add(new UIVertex { position = innerPoints[i + 1], color = borderColors[i + 1] });
            }

            // Important, make sure to add the corners first so that they are on top of the left and right sides.
            for(int i = 0; i < 4; ++i) {
                cv.Add(new UIVertex { position = innerPoints[i], color = internalColors[i] });
            }

            // add center
            cv.Add(new UIVertex { position = 0.5f * (innerPoints[0] + innerPoints[2]), color = insideCenterColor });

            // Shadow
            for(int i = 0; i < 4; ++i) {
                // Copies outer points 4-7 shifted by the adjusted shadow offset.
                cv.Add(new UIVertex { position = constructedVertList[4 + i].position + shadowOffset, color = shadowColor });
            }

            // Add verts
            vh.AddUIVertexStream(constructedVertList, constructedIndexList);

            // Clear cached lists.
            vertList.Clear();
            // Both lists are reused fields and must be empty before the next rebuild appends to
            // them.
            constructedVertList.Clear();
        }

        public void RandomizeEffect()
        {
            RandomizeExternalCorners();
            RandomizeInternalCorners();
        }

        public void RandomizeInternalCorners()
        {
            for(int i = 0; i < 4; ++i)
            {
                // Scales in [0, 1] give border widths between borderWidthMin and borderWidthMin +
                // borderWidthRange.
                internalCornerOffsets[i].scaleX = UnityEngine.Random.value;
                internalCornerOffsets[i].scaleY = UnityEngine.Random.value;
            }
            MarkChanged();
        }

        public void RandomizeExternalCorners()
        {
            // For each corner pair sharing an axis, a coin flip gives one corner a random scale
            // and zeroes the other, so at most one corner of the pair is displaced on that axis.
            if(Random.value > 0.5f)
            {
                cornerOffsets[0].scaleX = Random.value;
                cornerOffsets[3].scaleX = 0f;
            }
            else
            {
                cornerOffsets[0].scaleX = 0f;
                cornerOffsets[3].scaleX = Random.value;
            }

            if(Random.value > 0.5f)
            {
                cornerOffsets[1].scaleX = Random.value;
                cornerOffsets[2].scaleX = 0f;
            }
            else
            {
                cornerOffsets[1].scaleX = 0f;
                cornerOffsets[2].scaleX = Random.value;
            }

            if(Random.value > 0.5f)
            {
                cornerOffsets[0].scaleY = Random.value;
                cornerOffsets[1].scaleY = 0f;
            }
            else
            {
                cornerOffsets[0].scaleY = 0f;
                cornerOffsets[1].scaleY = Random.value;
            }

            if(Random.value > 0.5f)
            {
                cornerOffsets[2].scaleY = Random.value;
                cornerOffsets[3].scaleY = 0f;
            }
            else
            {
                cornerOffsets[2].scaleY = 0f;
                cornerOffsets[3].scaleY = Random.value;
            }
            MarkChanged();
        }

        // Stashing
        public void StashState()
        {
            // A second call while a stash is held does nothing, so the first saved state survives
            // until PopStash.
            if(!stashActive)
            {
                for(int i = 0; i < 4; ++i)
                {
                    cornerOffsetStash[i] = cornerOffsets[i];
                    internalCornerOffsetStash[i] = internalCornerOffsets[i];
                }
                borderTopColorStash = borderTopColor;
                borderBottomColorStash = borderBottomColor;
                internalColorStash = internalColor;
                stashActive = true;
            }
        }

        /// <summary>
        /// Restores only the offsets and the three colors; highlight, border swap and graphic
        /// offsets are not stashed. Marks the mesh dirty even when nothing was stashed.
        /// </summary>
        public void PopStash()
        {
            if(stashActive)
            {
                for(int i = 0; i < 4; ++i)
                {
                    cornerOffsets[i] = cornerOffsetStash[i];
                    internalCornerOffsets[i] = internalCornerOffsetStash[i];
                }
                borderTopColor = borderTopColorStash;
                borderBottomColor = borderBottomColorStash;
                internalColor = internalColorStash;
                stashActive = false;
            }
            MarkChanged();
        }

        public void MarkChanged()
        {
            GetComponent<Image>().SetVerticesDirty();
        }

        public void SetBordersSwapped(bool swapped)
        {
            if(swapBorders != swapped) {
                swapBorders = swapped;
                MarkChanged();
            }
        }

        public void SetHighlighted(bool highlight)
        {
            if(highlight != highlightActive)
            {
                highlightActive = highlight;
                MarkChanged();
            }
        }

        /// <summary>
        /// Vector2 arguments widen to Vector3 with z set to 0.
        /// </summary>
        public void SetOffsets(Vector2 graphicOffset, Vector2 shadowAdjustment = new Vector2())
        {
            this.graphicOffset = graphicOffset;
            this.shadowAdjustment = shadowAdjustment;
            MarkChanged();
        }

        /// <summary>
        /// Needs at least three entries, read as top border, bottom border and interior. It does
        /// not call MarkChanged, so the mesh keeps the old colors until another change rebuilds it.
        /// </summary>
        public void SetColors(Color[] colors)
        {
            borderTopColor = colors[0];
            borderBottomColor = colors[1];
            internalColor = colors[2];
        }

        /// <summary>
        /// Also skips MarkChanged, so the new width applies only on the next rebuild.
        /// </summary>
        public void SetBorderWidthMin(float value)
        {
            borderWidthMin = value;
        }
    }
}
