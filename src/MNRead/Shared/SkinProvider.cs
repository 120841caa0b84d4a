using Stimuli;
using UnityEngine;

namespace Skin
{
    /// <summary>
    /// The scene object that holds the look the tasks are drawn in; a bootstrapper applies the
    /// look its stage asks for before the task's views are built.
    /// </summary>
    public class SkinProvider : MonoBehaviour
    {
        public SkinType CurrentSkin { get; private set; } = SkinType.Default;

        public void ApplySkin(SkinType skinType)
        {
            CurrentSkin = skinType;
        }
    }
}
