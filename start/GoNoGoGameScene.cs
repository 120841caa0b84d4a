using GoNoGoGamified;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// The GoNoGoGamified game scene ("GoNoGoGameScene"), as the scene file held it: the game
    /// manager, whose player, collectible and obstacle managers, lane arrows, feedback text and
    /// sounds the stand-in makes for its fields (values in src/Resources/Scene). GameSceneManager
    /// loads it additively when a GoNoGoGamified stage begins.
    /// </summary>
    public static class GoNoGoGameScene
    {
        public const string Name = "GoNoGoGameScene";

        public static void Register() => SceneManager.RegisterScene(Name, Build);

        private static void Build()
        {
            // Built inactive, so every field is set before Awake and OnEnable subscribe the game.
            var root = new GameObject("GoNoGoGame");
            root.SetActive(false);
            root.AddComponent<GoNoGoGameManager>();
            root.SetActive(true);
        }
    }
}
