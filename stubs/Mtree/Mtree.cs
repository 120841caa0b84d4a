// Stand-in for Mtree (a procedural tree-mesh package): a template of tree functions (trunk, grow, branch, leaf) that a component copies and runs in order into one mesh.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Mtree
{
    /// <summary>
    /// A tree asset: its functions in the order they run.
    /// </summary>
    public class TreeTemplate : ScriptableObject
    {
        public List<TreeFunctionAsset> treeFuncAssets = new List<TreeFunctionAsset>();
    }

    /// <summary>
    /// Builds a tree mesh from its own copies of the template's functions. The functions' counts
    /// (not their sizes, weights or strengths) and their seeds fix the vertex layout, so meshes
    /// generated from the same functions with other shape parameters share vertex count and order.
    /// </summary>
    public class MtreeComponent : MonoBehaviour
    {
        public TreeTemplate template;
        public List<TreeFunctionAsset> treeFunctionsAssets = new List<TreeFunctionAsset>();

        /// <summary>
        /// Replaces the functions with copies of the template's, so changing them leaves the
        /// template as it was.
        /// </summary>
        public void FromTemplate()
        {
            treeFunctionsAssets = new List<TreeFunctionAsset>();
            if (template == null) return;
            foreach (TreeFunctionAsset function in template.treeFuncAssets)
            {
                if (function != null) treeFunctionsAssets.Add(Instantiate(function));
            }
        }

        public Mesh GenerateTree(bool instantAO = false)
        {
            var tree = new TreeBuilder();
            foreach (TreeFunctionAsset function in treeFunctionsAssets)
            {
                function.Execute(tree, new System.Random(function.seed));
            }
            return tree.ToMesh();
        }
    }

    public abstract class TreeFunctionAsset : ScriptableObject
    {
        public int seed;

        public abstract void Execute(TreeBuilder tree, System.Random random);

        protected static float Range(System.Random random, float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    /// <summary>
    /// The trunk: an upward tube of the given length and radius, slightly bent at random.
    /// </summary>
    public class TrunkFunction : TreeFunctionAsset
    {
        public float length = 10f;
        public float radius = 0.3f;
        public float radiusMultiplier = 1f;
        public float randomness = 0.1f;
        public int segments = 6;

        public override void Execute(TreeBuilder tree, System.Random random)
        {
            Vector3 bend = new Vector3(Range(random, -1, 1), 0, Range(random, -1, 1)) * randomness;
            tree.AddTube(Vector3.zero, (Vector3.up + bend).normalized, length, radius * radiusMultiplier, segments, 0);
        }
    }

    /// <summary>
    /// Lengthens the tips so far: each grows on, drooping with gravity.
    /// </summary>
    public class GrowFunction : TreeFunctionAsset
    {
        public float length = 1f;
        public float gravityStrength = 0.5f;

        public override void Execute(TreeBuilder tree, System.Random random)
        {
            foreach (TreeBuilder.Tip tip in tree.Tips.ToArray())
            {
                tree.AddTube(tip.Position, tip.Direction, length * Range(random, 0.8f, 1.2f), tip.Radius, 3, gravityStrength);
            }
        }
    }

    /// <summary>
    /// Side branches from the tips' stems, at random heights and headings, drooping with gravity.
    /// </summary>
    public class BranchFunction : TreeFunctionAsset
    {
        public int number = 4;
        public float length = 3f;
        public float radius = 0.5f;
        public float start = 0.3f;
        public float gravityStrength = 0.5f;

        public override void Execute(TreeBuilder tree, System.Random random)
        {
            var stems = tree.Tips.ToArray();
            tree.Tips.Clear();
            foreach (TreeBuilder.Tip stem in stems)
            {
                for (int i = 0; i < number; i++)
                {
                    float along = Range(random, start, 1f);
                    Vector3 from = stem.Base + (stem.Position - stem.Base) * along;
                    float heading = Range(random, 0, 360);
                    Vector3 direction = (Quaternion.Euler(0, heading, 0) * Vector3.forward + Vector3.up * 0.5f).normalized;
                    tree.AddTube(from, direction, length * Range(random, 0.7f, 1f), stem.Radius * radius, 3, gravityStrength);
                }
            }
        }
    }

    /// <summary>
    /// Leaves: quads of the given size hung at the tips, bent down by their weight (a negative
    /// weight lifts them).
    /// </summary>
    public class LeafFunction : TreeFunctionAsset
    {
        public int number = 10;
        public float size = 1f;
        public float minWeight = 0.2f;
        public float maxWeight = 0.5f;

        public override void Execute(TreeBuilder tree, System.Random random)
        {
            foreach (TreeBuilder.Tip tip in tree.Tips)
            {
                for (int i = 0; i < number; i++)
                {
                    float heading = Range(random, 0, 360);
                    float weight = Mathf.Lerp(minWeight, maxWeight, (float)random.NextDouble());
                    Vector3 out_ = Quaternion.Euler(0, heading, 0) * Vector3.forward;
                    Vector3 direction = (out_ - Vector3.up * weight).normalized;
                    tree.AddLeaf(tip.Position, direction, size);
                }
            }
        }
    }

    /// <summary>
    /// The mesh being built and the tips that the next function grows from.
    /// </summary>
    public class TreeBuilder
    {
        public struct Tip
        {
            public Vector3 Base, Position, Direction;
            public float Radius;
        }

        private const int Sides = 6;
        private readonly List<Vector3> vertices = new List<Vector3>();
        private readonly List<Vector2> uvs = new List<Vector2>();
        private readonly List<int> triangles = new List<int>();

        public List<Tip> Tips { get; } = new List<Tip>();

        /// <summary>
        /// A tube of rings+1 rings of Sides vertices, bent down by gravity along its length, that
        /// becomes a tip.
        /// </summary>
        public void AddTube(Vector3 from, Vector3 direction, float length, float radius, int rings, float gravity)
        {
            int first = vertices.Count;
            Vector3 position = from;
            Vector3 heading = direction.normalized;
            float step = length / rings;
            for (int ring = 0; ring <= rings; ring++)
            {
                Vector3 side = Vector3.Cross(heading, Mathf.Abs(heading.y) > 0.99f ? Vector3.right : Vector3.up).normalized;
                Vector3 across = Vector3.Cross(heading, side);
                float ringRadius = radius * (1f - 0.8f * ring / rings);
                for (int s = 0; s < Sides; s++)
                {
                    float angle = s * Mathf.PI * 2 / Sides;
                    vertices.Add(position + (side * Mathf.Cos(angle) + across * Mathf.Sin(angle)) * ringRadius);
                    uvs.Add(new Vector2((float)s / Sides, (float)ring / rings));
                }
                if (ring == rings) break;
                position += heading * step;
                heading = (heading + Vector3.down * gravity * 0.1f).normalized;
            }
            for (int ring = 0; ring < rings; ring++)
            {
                for (int s = 0; s < Sides; s++)
                {
                    int a = first + ring * Sides + s, b = first + ring * Sides + (s + 1) % Sides;
                    triangles.AddRange(new[] { a, a + Sides, b, b, a + Sides, b + Sides });
                }
            }
            Tips.Add(new Tip { Base = from, Position = position, Direction = heading, Radius = radius });
        }

        public void AddLeaf(Vector3 at, Vector3 direction, float size)
        {
            int first = vertices.Count;
            Vector3 side = Vector3.Cross(direction, Vector3.up).normalized * (size * 0.5f);
            Vector3 end = at + direction * size;
            vertices.AddRange(new[] { at - side, at + side, end + side, end - side });
            uvs.AddRange(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) });
            triangles.AddRange(new[] { first, first + 2, first + 1, first, first + 3, first + 2 });
        }

        /// <summary>
        /// Normals are the area-weighted sums of the triangles around each vertex.
        /// </summary>
        public Mesh ToMesh()
        {
            var normals = new Vector3[vertices.Count];
            for (int t = 0; t < triangles.Count; t += 3)
            {
                Vector3 a = vertices[triangles[t]], b = vertices[triangles[t + 1]], c = vertices[triangles[t + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a);
                for (int k = 0; k < 3; k++) normals[triangles[t + k]] += face;
            }
            for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;

            var mesh = new Mesh { name = "Mtree" };
            mesh.SetVertices(vertices);
            mesh.SetTriangles(triangles, 0);
            mesh.SetUVs(0, uvs);
            mesh.SetNormals(normals);
            mesh.RecalculateBounds();
            return mesh;
        }
    }
}
