/*
 * Makes shallow copies of any object by calling Object.MemberwiseClone through a delegate, so
 * reference fields end up shared between the original and the copy.
 */
using System;
using System.Reflection;
using JALVOTIA;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CoreTP
{
    public static class CoreTPCloneUtil<T>
    {
        /// <summary>
        /// Bound once per T by reflection when the generic class is first used, then reused for
        /// every clone of that type.
        /// </summary>
        private static readonly Func<T, object> clone = (Func<T, object>)typeof(T)
                        .GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance)
                        .CreateDelegate(typeof(Func<T, object>));
        public static T CtpShallowClone(T obj)
        {
            return (T)clone(obj);
        }
    }

    public static class CoreTPCloneUtil
    {
        public static T CtpShallowClone<T>(this T obj)
        { 
            return CoreTPCloneUtil<T>.CtpShallowClone(obj);
        }
    }
}
