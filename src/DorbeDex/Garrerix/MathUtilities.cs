/*
 * Static vector helpers: a unit perpendicular, the lower or higher of two points by y, a piecewise
 * sine ease curve, and the point on a segment at a given x.
 */
using UnityEngine;

namespace DorbeDex.Garrerix
{
    public static class MathUtilities
    {
        /// <summary>
        /// Rotates b - a a quarter turn clockwise and normalizes it; a=(0,0), b=(1,0) gives (0,-1).
        /// </summary>
        public static Vector2 Tangent(Vector2 a, Vector2 b)
        {
            return new Vector2(b.y - a.y, a.x - b.x).normalized;
        }

        /// <summary>
        /// On equal y, both this and MaxY return b.
        /// </summary>
        public static Vector3 MinY(Vector3 a, Vector3 b)
        {
            return a.y < b.y ? a : b;
        }
        public static Vector3 MaxY(Vector3 a, Vector3 b)
        {
            return a.y > b.y ? a : b;
        }

        /// <summary>
        /// http://stackoverflow.com/questions/13462001/ease-in-and-ease-out-animation-formula
        /// </summary>
        /// <param name="t"></param>
        /// <param name="k1"></param>
        /// <param name="k2"></param>
        /// <returns></returns>
        public static float Ease(float t, float k1, float k2)
        {
            // Value of the S curve below at t = 1, used to normalize the result
            var normalizer =    k1  * 2 / Mathf.PI +
                                k2 - k1 +
                            (1 - k2) * 2 / Mathf.PI; ;

            // Sine ease-in below k1, a straight line between k1 and k2, and a sine ease-out above;
            // dividing by the curve's end value maps t=1 to 1. With k1=0 and k2=1 the normalizer
            // is 1 and t=0.5 gives 0.5.
            float ti = (t < k1) 
                     ? k1  * (2 / Mathf.PI) * (Mathf.Sin((t / k1)        * (Mathf.PI / 2) - Mathf.PI / 2) + 1)
                     : (t < k2) 
                        ?       (2 * k1  / Mathf.PI + t - k1) 
                        : (2 * k1 / Mathf.PI + k2 - k1 +        (1 - k2) * (2 / Mathf.PI) * Mathf.Sin(((t - k2) / (1 - k2)) * (Mathf.PI / 2)));
            
            return ti / normalizer;
        }

        public static Vector2 GetPointOnSegment (float x, Vector3 startPos, Vector3 endPos)
        {
            // find normalized line between A and B
            float tValue = (x - startPos.x) / (endPos.x - startPos.x);
            // Vector3.Lerp clamps tValue to 0..1, so an x outside the segment's x range yields an
            // endpoint; the result is converted to Vector2, dropping z.
            return Vector3.Lerp(startPos, endPos, tValue);
        }
    }
}
