using UnityEngine;

namespace DorbeDex.Garrerix.Collection {
    /// <summary>Tells a collectible's owner that it was collected.</summary>
    public delegate void CollectionCallback();

    /// <summary>The kinds of mineral a gem is.</summary>
    public enum Mineral { None }

    /// <summary>Something in the world the player collects; it is drawn with objectMaterial.</summary>
    public abstract class Collectible : MonoBehaviour {
        public abstract Material objectMaterial { get; }
    }

    /// <summary>Enabled while its collectible may be taken by a tap (NBackGem.SetCollectionMode).</summary>
    public class Tappable : MonoBehaviour {
    }

    /// <summary>Enabled while its collectible is taken by passing through it (NBackGem.SetCollectionMode).</summary>
    public class Triggerable : MonoBehaviour {
    }
}
