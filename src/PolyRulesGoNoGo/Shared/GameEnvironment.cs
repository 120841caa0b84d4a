/*
 * Coordinates a set of platform spawners and a set of score-driven objects. Setup rebuilds the
 * platforms of every spawner, and SetSpeed gives all spawners one shared multiplier. SetScore
 * switches each configured object on when the score is inside its range and off otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace PolyRulesGoNoGo.Shared
{
    public class GameEnvironment : MonoBehaviour
    {
        /// <summary>
        /// Ranges are checked independently, so overlapping entries can all be active at the same
        /// time.
        /// </summary>
        [Serializable]
        public struct ScoreBasedEvent
        {
            [Tooltip("This GameObject will be set to active when the game score is between the min and max score.")]
            public GameObject gameObjectToEnable;
            public float minScoreInclusive;
            public float maxScoreInclusive;
        }

        [SerializeField] private PlatformSpawner[] platformSpawners;
        [SerializeField] private ScoreBasedEvent[] scoreBasedEvents;

        public IEnumerable<PlatformSpawner> PlatformSpawners => platformSpawners;

        public void Setup()
        {
            for (int i = 0; i < platformSpawners.Length; i++)
            {
                platformSpawners[i].Setup();
            }
        }

        public void SetSpeed(float speedMultiplier)
        {
            for (int i = 0; i < platformSpawners.Length; i++)
            {
                platformSpawners[i].SpeedMultiplier = speedMultiplier;
            }
        }

        public void SetScore(float score)
        {
            for (int i = 0; i < scoreBasedEvents.Length; i++)
            {
                var scoreBasedEvent = scoreBasedEvents[i];
                // Each bound is widened by 0.000001 so that a float landing just outside a
                // boundary still counts: with a min of 0.5, a score computed as 0.4999999 enables
                // the object.
                scoreBasedEvent.gameObjectToEnable.SetActive(
                    scoreBasedEvent.minScoreInclusive - 0.000001f <= score && score <= scoreBasedEvent.maxScoreInclusive + 0.000001f);
            }
        }
    }
}
