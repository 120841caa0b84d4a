using UnityEngine;

namespace DorbeDex.Garrerix.Collection
{
    /// <summary>Told when a collectible is collected.</summary>
    public delegate void CollectionCallback();

    /// <summary>
    /// Something the runner collects: by running (or jumping) into it (Triggerable) or by a tap on
    /// it (Tappable). Either one sends the collectible's object the "OnCollection" message.
    /// </summary>
    public abstract class Collectible : MonoBehaviour
    {
        /// <summary>The material the collectible is drawn with, which loot effects tint.</summary>
        public abstract Material objectMaterial { get; }
    }

    /// <summary>The minerals a gem can be; a gem's mineral also picks its reveal sound in an audio set.</summary>
    public enum Mineral
    {
        Amethyst,
        Citrine,
        Emerald,
        Garnet,
        Ruby,
        Sapphire,
        Topaz,
        Quartz,
        None
    }
}
