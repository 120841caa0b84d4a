using GamifiedForagingTask;
using GamifiedRunnerTask;
using RALNOFEN.Audio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The foraging line game's scene ("ForagingGameScene"): the ForagingGameManager with its clip
    /// player, the player (its feedback particles; its collider comes with it), the line prefab (a ForagingLine
    /// with its line, word and noise players and its clue label), the noise player and the end
    /// popup. The stand-in makes the objects for the manager's fields; this adds what they carry.
    /// </summary>
    public static class ForagingGameScene
    {
        public const string Name = "ForagingGameScene";

        public static void Register() => SceneManager.RegisterScene(Name, Build);

        private static void Build() => Build<ForagingGameManager>().SetActive(true);

        /// <summary>
        /// The game's root with the game manager T and what it uses, left inactive for the caller
        /// to finish and activate.
        /// </summary>
        internal static GameObject Build<T>() where T : ForagingGameManager
        {
            // Built inactive, so the player and the prefab are complete before Awake and OnEnable.
            var root = new GameObject("ForagingGame");
            root.SetActive(false);
            root.AddComponent<AudioSource>();
            root.AddComponent<T>();

            GameObject player = root.transform.Find("player").gameObject;
            var particles = new GameObject("Particles");
            particles.transform.SetParent(player.transform, false);
            particles.AddComponent<GamifiedRunnerTaskParticleElements>();

            root.transform.Find("foragingLinePrefab").gameObject.AddComponent<ForagingLine>();

            GameObject endScreen = root.transform.Find("endScreenPopUp").gameObject;
            var label = new GameObject("Text");
            label.transform.SetParent(endScreen.transform, false);
            label.AddComponent<Text>().text = "Well done!";
            endScreen.SetActive(false);

            // The target word's player comes last: the stand-in points clip player fields of the
            // objects below at a parent's, and the noise and the lines have their own.
            root.AddComponent<RALNOFENClipPlayer>();
            return root;
        }
    }
}
