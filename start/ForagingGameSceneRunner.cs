using GamifiedForagingTask;
using GamifiedRunnerTask;
using MoreMountains.InfiniteRunnerEngine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The runner version of the foraging game's scene ("ForagingGameSceneRunner"): the line game's
    /// scene with the ForagingGameManagerRunner as its manager, its ForagingObstacle (a sign on its
    /// canvas, and the right and wrong feedback), and the LevelManager that sets the runner's speed
    /// with its ScoreCalculator (on the HUD, hidden: the game reports its score through the
    /// calculator's score event).
    /// </summary>
    public static class ForagingGameSceneRunner
    {
        public const string Name = "ForagingGameSceneRunner";

        public static void Register() => SceneManager.RegisterScene(Name, Build);

        private static void Build()
        {
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            ScoreCalculator score = GamifiedRunnerTaskScene.BuildScore(new GameObject("HUD"), prefabs);

            var levelObject = new GameObject("LevelManager");
            levelObject.SetActive(false);
            LevelManager level = levelObject.AddComponent<LevelManager>();
            GamifiedRunnerTaskScene.Wire(level, "scoreCalculator", score);

            GameObject root = ForagingGameScene.Build<ForagingGameManagerRunner>();
            Transform obstacle = root.transform.Find("foragingObstacle");
            Label(obstacle.Find("canvas"), "Obstacle");
            Label(obstacle.Find("successFeedback"), "Right!");
            Label(obstacle.Find("failFeedback"), "Wrong");
            obstacle.Find("successFeedback").gameObject.SetActive(false);
            obstacle.Find("failFeedback").gameObject.SetActive(false);

            levelObject.SetActive(true);
            root.SetActive(true);
        }

        private static void Label(Transform parent, string text)
        {
            var label = new GameObject("Text");
            label.transform.SetParent(parent, false);
            label.AddComponent<Text>().text = text;
        }
    }
}
