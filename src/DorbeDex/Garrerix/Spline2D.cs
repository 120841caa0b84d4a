/*
 * Turns the points of the attached EdgeCollider2D into a Catmull-Rom style Hermite curve that can
 * be sampled by x. Awake disables the collider and builds nodes from its local points. GetPosition
 * shifts a world x into local space, finds the node span containing it and evaluates the cubic
 * there. Static helpers also compute sliding-window minima and maxima over float arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = System.Random;
using UnityEngine;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace DorbeDex.Garrerix
{
    [RequireComponent (typeof(EdgeCollider2D))]
    public class Spline2D : MonoBehaviour
    {
        /// <summary>
        /// Holds a point plus a look rotation and an ease pair; the sampling code here reads only
        /// point.
        /// </summary>
        protected internal class SplineNode
        {
            internal Vector3 point;
            internal Quaternion rot;
            internal Vector2 easeIO;

            internal SplineNode(Vector3 p, Quaternion q, Vector2 io)
            {
                point = p;
                rot = q;
                easeIO = io;
            }

            internal SplineNode(SplineNode o)
            {
                point = o.point;
                easeIO = o.easeIO;
            }
        }

        /// <summary>
        /// Must be in ascending x order for the x lookup to find the right span; SetupSpline keeps
        /// the edge points' order.
        /// </summary>
        protected List<SplineNode>  mNodes = new List<SplineNode>();
        protected void AddPoint(Vector3 position, Quaternion rotation, Vector2 easeInOut)
        {
            mNodes.Add(new SplineNode(position, rotation, easeInOut));
        }

        public void Clear()
        {
            mNodes.Clear();
        }

        public static bool showBounds = true;

        private EdgeCollider2D _edge;
        /// <summary>
        /// Cached on first access so GetComponent runs once.
        /// </summary>
        private EdgeCollider2D edge
        {
            get
            {
                if (_edge == null)
                {
                    _edge = GetComponent<EdgeCollider2D>();
                }
                return _edge;
            }
        }

        private void Awake()
        {
            // The collider serves only as a point source; its points are local to this transform.
            edge.enabled = false;
            SetupSpline(GetComponent<EdgeCollider2D>().points);
        }

        /// <summary>
        /// Splits input into blocks of width starting at multiples of width; a left-running minimum
        /// and a right-running one each restart at those indices. Each full window's value is
        /// stored at its centre idx + width/2, so the first width/2 entries and the last
        /// (width-1)/2 stay 0, and every entry stays 0 if input is shorter than width. Input must
        /// be non-empty and width positive.
        /// </summary>
        public static float[] GetMinSlidingWindow(float[] input, int width)
        {
            var min_from_left = new float[input.Length];    // Contains the minimum values from the start to the end
            var min_from_right = new float[input.Length];   // Contains the minimum values from the end to the start
            var sliding_window_minima = new float[input.Length];

            min_from_left[0] = input[0];
            min_from_right[input.Length - 1] = input[input.Length - 1];
            for (int idx = 1; idx < input.Length; idx++)
            {
                min_from_left[idx] = (idx % width == 0) ? input[idx] : Mathf.Min(min_from_left[idx - 1], input[idx]);

                // Because i'm decrementing, it's necessary to subtract -1 from the length
                int idx_back = input.Length - idx - 1;
                min_from_right[idx_back] = (idx_back % width == 0) ? input[idx_back] : Mathf.Min(min_from_right[idx_back + 1], input[idx_back]);
            }

            for (int idx = 0; idx + width <= input.Length; idx++)
                sliding_window_minima[idx + width / 2] = Mathf.Min(min_from_right[idx], min_from_left[idx + width - 1]);
            
            return sliding_window_minima;
        }

        /// <summary>
        /// Mirror of GetMinSlidingWindow using Max, with the same block restarts, centring and
        /// zero-filled edges.
        /// </summary>
        public static float[] GetMaxSlidingWindow(float[] input, int width)
        {
            var max_from_left = new float[input.Length];    // Contains the maximum values from the start to the end
            var max_from_right = new float[input.Length];   // Contains the maximum values from the end to the start
            var sliding_window_maxima = new float[input.Length];

            max_from_left[0] = input[0];
            max_from_right[input.Length - 1] = input[input.Length - 1];
            for (int idx = 1; idx < input.Length; idx++)
            {
                max_from_left[idx] = (idx % width == 0) ? input[idx] : Mathf.Max(max_from_left[idx - 1], input[idx]);

                // Because i'm decrementing, it's necessary to subtract -1 from the length
                int idx_back = input.Length - idx - 1;
                max_from_right[idx_back] = (idx_back % width == 0) ? input[idx_back] : Mathf.Max(max_from_right[idx_back + 1], input[idx_back]);
            }

            for (int idx = 0; idx + width <= input.Length; idx++)
                sliding_window_maxima[idx + width / 2] = Mathf.Max(max_from_right[idx], max_from_left[idx + width - 1]);
            
            return sliding_window_maxima;
        }

        /// <summary>
        /// Samples the curve 10 units left and right, shifts each sample's x back by 10 toward
        /// xPos, and returns the lower one.
        /// </summary>
        private Vector3 GetBottomBounds(float xPos)
        {
            float offsetUnity = 10f; // In unity space
            // First, kind of works out slope for next to this, but is biased to get biggest
            Vector3 p0 = GetHermiteAtXPosition(xPos - offsetUnity) + Vector3.right * (offsetUnity);
            Vector3 p1 = GetHermiteAtXPosition(xPos + offsetUnity) - Vector3.right * (offsetUnity);
            return MathUtilities.MinY(p0, p1);
        }
        /// <summary>
        /// Samples 10 units on either side and returns the sample with the greater y.
        /// </summary>
        private Vector3 GetTopBounds(float xPos)
        {
            float offsetUnity = 10f; // In unity space
            // First, kind of works out slope for next to this, but is biased to get biggest
            Vector3 p0 = GetHermiteAtXPosition(xPos - offsetUnity);
            Vector3 p1 = GetHermiteAtXPosition(xPos + offsetUnity) - Vector3.right * (offsetUnity);
            return MathUtilities.MaxY(p0, p1);
        }

        protected void SetupSpline(IList<Vector2> points)
        {
            Clear();
            for (int i = 0; i < points.Count; i++)
            {
                Quaternion lkRot = Quaternion.identity;
                // Each node's rotation looks toward the next point, and the last node's toward the
                // first; coincident points keep identity, since a zero vector has no direction to
                // look along.
                if (i != points.Count - 1)
                {
                    if (points[i + 1] - points[i] != Vector2.zero)
                    {
                        lkRot = Quaternion.LookRotation(points[i + 1] - points[i]);
                    }
                }
                else if (points[0] - points[i] != Vector2.zero)
                {
                    lkRot = Quaternion.LookRotation(points[0] - points[i]);
                }

                // Every node gets the ease pair (0, 1).
                AddPoint(points[i], lkRot, new Vector2(0, 1));
            }
        }

        /// <summary>
        /// Evaluates the span from node firstPointIndex to the next one at t in 0..1, with tangents
        /// of half the difference of the neighbours. Neighbour indices are clamped at the ends, so
        /// the outer spans reuse their own endpoint. t=0 returns p1 and t=1 returns p2, and
        /// firstPointIndex + 1 must be a valid index.
        /// </summary>
        protected Vector3 GetHermiteInternal(int firstPointIndex, float t)
        {
            Vector3 p0 = mNodes[Mathf.Max(0, firstPointIndex - 1)].point;
            Vector3 p1 = mNodes[        firstPointIndex      ].point;
            Vector3 p2 = mNodes[        firstPointIndex + 1  ].point;
            Vector3 p3 = mNodes[Mathf.Min(mNodes.Count - 1, firstPointIndex + 2)].point;

            // coefficients for hermite
            float tt = t * t;
            float ttt = tt * t;
            float f00 = 2f * ttt - 3f * tt + 1;
            float f10 = -2f * ttt + 3f * tt;
            float f01 = ttt - 2f * tt + t;
            float f11 = ttt - tt;

            // compute tangents
            Vector3 m0 = 0.5f * (p2 - p0);
            Vector3 m1 = 0.5f * (p3 - p1);

            p1 *= f00;
            p2 *= f10;
            m0 *= f01;
            m1 *= f11;

            return p1 + p2 + m0 + m1;
        }

        public Vector3 GetPosition(float xPosition)
        {
            // Only translation is undone and reapplied; the transform's rotation and scale are not
            // applied.
            xPosition -= transform.position.x;
            // Horizontal movement
            Vector3 splinePos = GetHermiteAtXPosition(xPosition);

            return splinePos + transform.position;
        }

        /// <summary>
        /// Needs at least one node, and an x at or beyond either end returns that end node.
        /// Otherwise a linear scan finds the first node with x greater than xPosition, and t is the
        /// fraction of the way across the preceding span. Nodes at x 0, 2 and 5 with xPosition 3
        /// give pointIdx 2 and t = 1/3.
        /// </summary>
        protected Vector3 GetHermiteAtXPosition(float xPosition)
        {
            // Bail out early if we can
            if (xPosition >= mNodes[mNodes.Count - 1].point.x)
                return mNodes[mNodes.Count - 1].point;
            if (xPosition <= mNodes[                      0].point.x)
                return mNodes[                      0].point;

            int pointIdx = 1;

            while (pointIdx < mNodes.Count)
            {
                if (mNodes[pointIdx].point.x > xPosition)
                    break;
                
                pointIdx++;
            }

            // 0 => pointIdx - 1
            // 1 => pointIdx

            float t1 = (xPosition - mNodes[pointIdx - 1].point.x) /
                       (mNodes[        pointIdx      ].point.x -
                        mNodes[pointIdx - 1].point.x);

            return GetHermiteInternal(pointIdx - 1, t1);
        }

    }
}
