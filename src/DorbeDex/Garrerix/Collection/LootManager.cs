using UnityEngine;

namespace DorbeDex.Garrerix.Collection
{
    /// <summary>
    /// Plays what happens to collected loot: a success or fail animation on the collectible
    /// (its Animator's CollectSuccess or CollectFail flag), and its removal once the animation is
    /// over when asked.
    /// </summary>
    public static class LootManager
    {
        /// <summary>How long the collect animations run, in seconds.</summary>
        public const float COLLECT_TIME = 1f;

        public static void CollectSuccessfully(Collectible collectible, bool destroyAfter)
        {
            Collect(collectible, LootAnimationNode.AnimParamIDs[0], destroyAfter);
        }

        public static void CollectUnsuccessfully(Collectible collectible, bool destroyAfter)
        {
            Collect(collectible, LootAnimationNode.AnimParamIDs[1], destroyAfter);
        }

        /// <summary>Loot that was rightly left: no animation, and it stays where it is.</summary>
        public static void CollectNeutral(Collectible collectible)
        {
            Collect(collectible, null, false);
        }

        private static void Collect(Collectible collectible, int? animParam, bool destroyAfter)
        {
            if (collectible == null) return;
            Animator animator = collectible.GetComponent<Animator>();
            if (animator != null && animParam.HasValue)
            {
                animator.SetBool(animParam.Value, true);
            }
            if (destroyAfter)
            {
                Object.Destroy(collectible.gameObject, COLLECT_TIME);
            }
        }
    }

    /// <summary>The loot Animator's flags: [0] collected successfully, [1] collected unsuccessfully.</summary>
    public static class LootAnimationNode
    {
        public static readonly int[] AnimParamIDs =
        {
            Animator.StringToHash("CollectSuccess"),
            Animator.StringToHash("CollectFail")
        };
    }
}
