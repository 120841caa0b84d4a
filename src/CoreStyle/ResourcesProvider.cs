/*
 * An asset holding a single image provider reference, with no methods.
 */
using UnityEngine;

namespace CoreStyle
{
    public class ResourcesProvider : ScriptableObject
    {
        public CoreImageProvider imageProvider;
    }
}
