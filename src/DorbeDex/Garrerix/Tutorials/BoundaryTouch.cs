/*
 * Tutorial condition that holds while the player's 2D collider touches the tutorial bounds'
 * collider. GetConditionSatisfied relies on Start having fetched both colliders.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.Tutorials
{
    public class BoundaryTouch : ConditionEvaluator
    {
        [SerializeField] Player player;
        [SerializeField] GameObject tutorialBounds;
        Collider2D playerCollider;
        Collider2D tutorialCollider;

        void Start()
        {
            playerCollider = player.GetComponent<Collider2D>();
            tutorialCollider = tutorialBounds.GetComponent<Collider2D>();
        }

        public override bool GetConditionSatisfied()
        {
            return playerCollider.IsTouching(tutorialCollider);
        }
    }
}
