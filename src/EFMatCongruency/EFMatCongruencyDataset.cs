/*
 * A dataset that exposes only an item count, which only this class or a subclass can set.
 */
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyDataset
    {
        public int Count { get; protected set; }
    }
}
