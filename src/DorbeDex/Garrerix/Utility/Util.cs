/*
 * Shared static helpers: list shuffling and bulk queue loading as extension methods, the camera's
 * visible world rectangle, and position comparers for sorting. Also provided are a non-negative
 * modulus, a deterministic pseudo-random mapping, string parsing for booleans and enums, and
 * easing curves built from smootherstep and cubic Hermite interpolation. The helpers keep no state
 * of their own; they read only what GarrerixCamera.instance and UnityEngine.Random supply.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix.Utility {
    public static class Util {
        public static void Shuffle<T>(this List<T> list) {
            var count = list.Count;
            // Fisher–Yates shuffle: Random.Range with int arguments excludes its maximum, so r
            // falls in [i, count) and each slot swaps with itself or a later element; an empty or
            // one-item list is left as it is.
            for(var i = 0; i < count; ++i) {
                var r = UnityEngine.Random.Range(i, count);
                var tmp = list[i];
                list[i] = list[r];
                list[r] = tmp;
            }
        }

        public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> range) {
            // Items are enqueued in the enumeration order of range, so they dequeue in that order
            // after anything already queued.
            foreach(var elem in range) {
                queue.Enqueue(elem);
            }
        }

        /// <summary>
        /// Viewport corners (0,0) and (1,1) give the lower-left and upper-right world points of
        /// GarrerixCamera's view, from which width and height are taken.
        /// </summary>
        public static CameraField GetCameraField() {
            CameraField cam = new CameraField();
            Vector3 cameraMin = Scene.GarrerixCamera.instance.Camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
            Vector3 cameraMax = Scene.GarrerixCamera.instance.Camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
            cam.lowerX = cameraMin.x;
            cam.lowerY = cameraMin.y;
            cam.upperX = cameraMax.x;
            cam.upperY = cameraMax.y;
            cam.width = cam.upperX - cam.lowerX;
            cam.height = cam.upperY - cam.lowerY;
            return cam;
        }

        #region Comparison functions
        /// <summary>
        /// Fits List.Sort as a Comparison; equal x returns 0 even for distinct objects, after
        /// logging an error for them.
        /// </summary>
        public static int sortByAscendingXValueNotEqual(GameObject a, GameObject b) {

            // Want objects to load in the order of left to right and if they are on the same spot... sorting gets messed up
            if(a.transform.position.x == b.transform.position.x) {
                
                // Just a safty to see if objects actually contain the same position values, not equal reference
                if(a != b) {
                    Debug.LogError("You have two Objects (SpanSignals perhaps?) at the same location. Please move them away from one another");
                }

                return 0;
            } else {
                return AscendingX(a, b);
            }
        }

        public static int AscendingX(MonoBehaviour a, MonoBehaviour b) { return AscendingX(a.transform, b.transform); }
        public static int DescendingX(MonoBehaviour a, MonoBehaviour b) { return DescendingX(a.transform, b.transform); }
        public static int AscendingY(MonoBehaviour a, MonoBehaviour b) { return AscendingY(a.transform, b.transform); }
        public static int DescendingY(MonoBehaviour a, MonoBehaviour b) { return DescendingY(a.transform, b.transform); }

        public static int AscendingX(GameObject a, GameObject b) { return AscendingX(a.transform, b.transform); }
        public static int DescendingX(GameObject a, GameObject b) { return DescendingX(a.transform, b.transform); }
        public static int AscendingY(GameObject a, GameObject b) { return AscendingY(a.transform, b.transform); }
        public static int DescendingY(GameObject a, GameObject b) { return DescendingY(a.transform, b.transform); }

        public static int AscendingX(Transform a, Transform b) { return AscendingX(a.position, b.position); }
        public static int DescendingX(Transform a, Transform b) { return DescendingX(a.position, b.position); }
        public static int AscendingY(Transform a, Transform b) { return AscendingY(a.position, b.position); }
        public static int DescendingY(Transform a, Transform b) { return DescendingY(a.position, b.position); }

        /// <summary>
        /// The GameObject, MonoBehaviour and Transform overloads all reduce to these position
        /// comparers. The Descending forms negate CompareTo, so for x values 1 and 2, AscendingX
        /// returns -1 and DescendingX returns 1.
        /// </summary>
        public static int AscendingX(Vector3 a, Vector3 b) { return (a.x).CompareTo(b.x); }
		public static int DescendingX(Vector3 a, Vector3 b) { return -(a.x).CompareTo(b.x); }
		public static int AscendingY(Vector3 a, Vector3 b) { return (a.y).CompareTo(b.y); }
		public static int DescendingY(Vector3 a, Vector3 b) { return -(a.y).CompareTo(b.y); }

        public static int AscendingX(Vector2 a, Vector2 b) { return (a.x).CompareTo(b.x); }
        public static int DescendingX(Vector2 a, Vector2 b) { return -(a.x).CompareTo(b.x); }
        public static int AscendingY(Vector2 a, Vector2 b) { return (a.y).CompareTo(b.y); }
        public static int DescendingY(Vector2 a, Vector2 b) { return -(a.y).CompareTo(b.y); }
        #endregion

        #region Utility functions

		/// <summary>
		/// Performs a modulus operation on the given value where modulus is always positive (>= 0)
		/// </summary>
		/// <param name="x">How many times to loop</param>
		/// <param name="m">What is the modulus</param>
		/// <returns>X mod M where result will always be positive</returns>
		public static int PositiveMod(int x, int m) { return (x % m + m) % m; }

        //Generates random but consistent values between two floats from an int (randomValue)
        public static float RandomRange(int randomValue, float minValue, float maxValue) {
            // The same randomValue always gives the same result. The mapped value is divided by
            // uint.MaxValue to get a fraction in [0, 1], so randomValue 3 maps to 9 and lands
            // almost exactly on minValue.
            return Mathf.Lerp(minValue, maxValue, (float)RandomMappedInt((uint)randomValue) / (uint.MaxValue));
        }

        // Values of 4294967291 or more are returned unchanged
        private static uint RandomMappedInt(uint x) {
            if(x >= 4294967291)
                return x;
            uint result = (uint)((ulong)x * x % 4294967291); //Had to convert to ulong as multiply would overflow uint if number is quite large
            
            // 2147483645 is (4294967291 - 1) / 2, so inputs above that midpoint return 4294967291
            // minus the squared residue instead; e.g. x = 3 returns 9.
            if(x > 2147483645) {
                return 4294967291 - result;
            } else {
                return result;
            }    
        }

        public static bool StringToBoolean(string variableValue, int lineNumber = -1) {
            // Only the exact uppercase string "TRUE" yields true; "true", "True", null or anything
            // else gives false.
            return variableValue == "TRUE" ? true : false;
        }

        public static T StringToEnum<T>(string variableValue, int lineNumber = -1) where T : struct, System.IConvertible {
            string[] names = System.Enum.GetNames(typeof(T));
            // Each enum name is upper-cased and compared with variableValue as given, so the input
            // must already be uppercase: a member named SlowOnly matches only "SLOWONLY". The
            // index is reused in GetValues, which returns values in the same order as GetNames;
            // with no match, the result is default(T), the enum's zero value.
            for(int i = 0; i < names.Length; i++) {
                if(names[i].ToUpperInvariant() == variableValue) {
                    T[] values = (T[])System.Enum.GetValues(typeof(T));
                    return values[i];
                }
            }
            return default(T);
        }
        #endregion

        #region Spline Functions   
        /// <summary>
        /// Smootherstep 6x^5 - 15x^4 + 10x^3 on x clamped to [0, 1]: 0 maps to 0, 1 to 1 and 0.5 to
        /// 0.5, with zero slope and curvature at both ends.
        /// </summary>
        public static float SmootherStep(float x)
        {
            x = Mathf.Clamp01(x);
            return x * x * x * (x * (x * 6 - 15) + 10);
        }

        /// <summary>
        /// Cubic Hermite interpolation on the unit interval with the basis (1-t)^2(1+2t),
        /// t^2(3-2t), t(1-t)^2 and -t^2(1-t); tTimesMinus holds (1-t)^2. Example: t = 0.5 gives
        /// 0.5*p0 + 0.5*p1 + 0.125*m0 - 0.125*m1.
        /// </summary>
        public static float CubicHermiteSplineLerp(float t, float p0, float p1, float m0, float m1)
        {
            t = Mathf.Clamp01(t);
            float tMinus = 1 - t;
            float tSquared = t * t;
            float tTimesMinus = tMinus * tMinus;
            float p = tTimesMinus * (1 + (2 * t)) * p0;
            p += tSquared * (1 + (2 * tMinus)) * p1;
            p += tTimesMinus * t * m0;
            p -= tMinus * tSquared * m1;
            return p;
        }

        /// <summary>
        /// Same spline with p0 = 0 and p1 = 1, so only the end tangents shape the curve.
        /// </summary>
        public static float CubicHermiteSplineLerp01(float t, float m0, float m1)
        {
            t = Mathf.Clamp01(t);
            float tMinus = 1 - t;
            float tSquared = t * t;
            float tTimesMinus = tMinus * tMinus;
            float p = tSquared * (1 + (2 * tMinus));
            p += tTimesMinus * t * m0;
            p -= tMinus * tSquared * m1;
            return p;
        }

        /// <summary>
        /// Same as CubicHermiteSplineLerp01 with m1 = 0, so the curve arrives at 1 with zero slope.
        /// </summary>
        public static float CubicHermiteSplineLerp01StartVel(float t, float m0)
        {
            t = Mathf.Clamp01(t);
            float tMinus = 1 - t;
            float tSquared = t * t;
            float tTimesMinus = tMinus * tMinus;
            float p = tSquared * (1 + (2 * tMinus));
            p += tTimesMinus * t * m0;
            return p;
        }

        /// <summary>
        /// With both tangents zero this reduces to 3t^2 - 2t^3, the classic smoothstep; t = 0.5
        /// gives 0.5.
        /// </summary>
        public static float CubicHermiteSplineLerp01(float t)
        {
            t = Mathf.Clamp01(t);
            float tMinus = 1 - t;
            float tSquared = t * t;
            float tTimesMinus = tMinus * tMinus;
            float p = tSquared * (1 + (2 * tMinus));
            return p;
        }
        #endregion
    }
}
