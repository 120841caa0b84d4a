/*
 * Scores the run in streaks of obstacles, shown as a row of medals. AddScore adds 1/maxObstacles
 * per success; once maxObstacles obstacles are counted, StreakFinished turns the streak's score
 * into a medal tier and adds it to the total. It then records the score among the last three,
 * broadcasts the environment parameter on onScoreChange, and spawns the next streak or ends the
 * level. Init must run first to build the medal row, then setNumBerOfStreaks starts a set of
 * streaks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.InfiniteRunnerEngine;
using MoreMountains.Tools;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace GamifiedRunnerTask
{
    public class ScoreCalculator : MonoBehaviour
    {
        [SerializeField] private Transform medalContainer;
        [SerializeField] private GameObject medalPrefab;
        [SerializeField] private Image largeMedal;
        [SerializeField] private Sprite[] medalsSprites;

        /// <summary>
        /// Per-success share of a streak, e.g. 5 obstacles give 0.2 each.
        /// </summary>
        private float scoreToGain;
        private Image currentStreakImg;
        /// <summary>
        /// Index of the medal being played in the row; it keeps rising across sets of streaks.
        /// </summary>
        private int indexTotal;

        private int maxObstacles;
        private int obstIndex;

        private Vector3 originalLargeImagePos;
        private Vector3 originalLargeImageDimensions;
        private RectTransform largeM;

        private float currentStreakScore;

        // --- ADAPTIVE GAMIFICATION ---
        private const float EnvChangeAlpha = 0.8f;      // 80 % level progress
        private const float EnvChangeBeta = 1f - EnvChangeAlpha;  // 20 % recent performance
        /// <summary>
        /// Scores of the latest streaks, at most three, averaged for the recent-performance term.
        /// </summary>
        private List<float> recentScores = new List<float>(3);

        /// <summary>
        /// Static so listeners and InvokeScoreChange need no instance; StreakFinished, OnEnable and
        /// OnDisable all raise it.
        /// </summary>
        public static System.Action <float> onScoreChange;
        private int maxScore;
        private float totalScore;

        private int numberOfStreaks;
        private int numberOfStreaksLeft;
        private int index;

        /// <summary>
        /// Inits the score calculator.
        /// </summary>
        /// <param name="totalStreakNum">Total streak number.</param>
        public void Init(int totalStreakNum)
        {
            gameObject.SetActive(true);
            // One medal, and one point of maximum score, per streak.
            maxScore = totalStreakNum;
            totalScore = 0f;
            currentStreakScore = 0f;
            indexTotal = 0;
            obstIndex = 0;
            recentScores.Clear();

            for (var i = 0; i < totalStreakNum; i++)
            {
                Instantiate(medalPrefab, medalContainer);
            }

            // Needs at least one child in medalContainer, so totalStreakNum of 0 works only if the
            // container already holds medals.
            currentStreakImg = medalContainer.GetChild(0).GetComponentInChildren<Image>();
            largeM = largeMedal.GetComponent<RectTransform>();
            originalLargeImagePos = largeM.position;
            originalLargeImageDimensions = largeM.sizeDelta;
        }

        /// <summary>
        /// Before a new set starts, any streaks left from the previous set are greyed out and
        /// skipped in the medal row; counters are then reset and the first streak of curr obstacles
        /// is spawned.
        /// </summary>
        public void setNumBerOfStreaks(int n, int curr)        {
            
            if (currentStreakImg != null)
            {
                for (var i = 0; i < numberOfStreaksLeft; i++)
                {
                    currentStreakImg.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
                    indexTotal++;
                    if (indexTotal < medalContainer.childCount)
                        currentStreakImg = medalContainer.GetChild(indexTotal).GetComponentInChildren<Image>();
                    else
                    {
                        currentStreakImg = null;
                        break;
                    }           
                }

                if (currentStreakImg != null)
                {
                    currentStreakImg.color = new Color(0.25f, 0.25f, 0.25f, 0.5f);
                    
                }
            }
            
            numberOfStreaks = n;
            numberOfStreaksLeft = n;

            index = 0;
            obstIndex = 0;
            currentStreakScore = 0;
            maxObstacles = curr;
            ObstacleSpawner.Spawn(maxObstacles);
            // A curr of 0 would make this infinite, and the first AddScore would end the streak at
            // once.
            scoreToGain = 1f / maxObstacles;
        }
        private void Update() {
            
            if(currentStreakImg) {
                // PingPong over 1 second makes the current medal pulse between white and grey.
                Color lerpedColor = Color.Lerp(Color.white, new Color(0.25f, 0.25f, 0.25f), Mathf.PingPong(Time.time, 1f));
                currentStreakImg.color = lerpedColor;
            }

        }
        public void StreakFinished()
        {
            if (currentStreakImg != null)
            {
                currentStreakImg.color = Color.white;
            }

            // Tiers: below 0.2 scores 0, below 0.5 scores 0.5, below 0.8 scores 0.8, and anything
            // higher scores 1; e.g. 3 of 5 successes give 0.6, the third sprite and 0.8.
            var medal = medalsSprites[3];
            float score = 1f;
            if (currentStreakScore < 0.2f)
            {
                medal = medalsSprites[0];
                score = 0f;
            }
            else if (currentStreakScore < 0.5f)
            {
                medal = medalsSprites[1];
                score = 0.5f;
            }
            else if (currentStreakScore < EnvChangeAlpha)
            {
                medal = medalsSprites[2];
                score = 0.80f;
            }


            if (currentStreakImg != null)
                StartCoroutine(StreakFinishedAnimation(currentStreakImg, medal));

            
            totalScore += score;

            // record this streak’s score
            if (recentScores.Count < 3) recentScores.Add(score);
            else
            {
                // Once the list is full, the slot to replace is the medal position modulo 3.
                int idx = indexTotal % 3;          // cycle through last 3
                recentScores[idx] = score;
            }

            // Broadcast before indexTotal advances, using the new total and recent list.
            onScoreChange?.Invoke(GetEnvironmentChangeParam());
            
            indexTotal++;
            index++;
            numberOfStreaksLeft--;
            obstIndex = 0;
            currentStreakScore = 0;
            if (indexTotal < medalContainer.childCount)
                currentStreakImg = medalContainer.GetChild(indexTotal).GetComponentInChildren<Image>();
            else
            {
                currentStreakImg = null;
            }       
            

            // After numberOfStreaks streaks in this set the level ends; otherwise the next streak
            // spawns.
            if (index >= numberOfStreaks)
            {
                Debug.Log("end reached obstacles");
                LevelManager.Instance.OnEnd.Invoke();
            }
            else
            {
                ObstacleSpawner.Spawn(maxObstacles);
            }

        }

        private void OnEnable()
        {
            onScoreChange?.Invoke(GetEnvironmentChangeParam());
        }
        
        private void OnDisable()
        {
            // A disabled calculator reports the easy end.
            onScoreChange?.Invoke(1f);
        }
        
        /// <summary>
        /// A failed obstacle still counts toward the streak length; it only adds no score.
        /// </summary>
        public void AddScore (bool success)
        {
            if (success)
            {
                currentStreakScore += scoreToGain;
            }
            
            obstIndex++;

            if (obstIndex >= maxObstacles)
            {
                StreakFinished();
            }
        }
        
        /// <summary>
        /// Shows the won medal large for 1 second, slides and resizes it onto the row slot over 0.5
        /// seconds, then sets the slot sprite and puts the large image back.
        /// </summary>
        IEnumerator StreakFinishedAnimation (Image img, Sprite prize)
        {
            var target = img.GetComponentInParent<RectTransform>();
            
            largeMedal.gameObject.SetActive(true);
            largeMedal.sprite = prize;
            var originalRect = target.sizeDelta;
            yield return new WaitForSeconds(1f);
            float transition = 0f;
            while (transition < 0.5f)
            {
                transition += Time.deltaTime;
                largeM.position = Vector3.Lerp(originalLargeImagePos, target.position, transition / 0.5f);
                largeM.sizeDelta = Vector2.Lerp(originalLargeImageDimensions, target.sizeDelta, transition / 0.5f);
                yield return null;
            }

            img.sprite = prize;
            target.sizeDelta = (originalRect);
            
            largeMedal.gameObject.SetActive(false);
            largeM.position = originalLargeImagePos;
            largeM.sizeDelta = originalLargeImageDimensions;
        }
        
        
        /// <summary>
        /// Returns a value in [0,1]
        /// near 0 = hard (level progress & performance low), 
        /// near 1 = easy (level progress & performance high).
        /// </summary>
        public float GetEnvironmentChangeParam()
        {
            if (!gameObject.activeSelf)                 // when component is off an easy environment must be outputed
                return 1f;
            float levelProgress     = GetLevelProgress();
            float recentPerformance = GetRecentAverageScore();
            // For example, a total of 2.5 over 5 streaks gives progress 0.5, and recent scores
            // 0.5, 1, 1 average 0.833; 0.8 * 0.5 + 0.2 * 0.833 is about 0.567.
            return EnvChangeAlpha * levelProgress + EnvChangeBeta * recentPerformance;
        }

        private float GetLevelProgress()
        {
            // With no streaks configured yet, progress is zero.
            if (maxScore <= 0) return 0f;
            return totalScore / maxScore;
        }

        private float GetRecentAverageScore()
        {
            if (recentScores == null) return 0f;
            if (recentScores.Count == 0) return 0f;
            float sum = 0f;
            foreach (float s in recentScores) sum += s;
            return sum / recentScores.Count;
        }
        
        /// <summary>
        /// Lets other code push a value to the same listeners without an instance.
        /// </summary>
        public static void InvokeScoreChange(float change)
        {
            onScoreChange?.Invoke(change);
        }
    }
}
