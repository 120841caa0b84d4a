using ADHD.Progression.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// The ADHD progression's persistent scene ("AdhdProgressionPersistentScene"), as the scene
    /// file held it: the ProgressionUIManager with its step menu, Next button, stage and session
    /// feedback panels and progress bar, which the stand-in makes for its fields (values in
    /// src/Resources/Scene). The ADHD progression controller loads it additively when a
    /// progression stage begins.
    /// </summary>
    public static class AdhdProgressionPersistentScene
    {
        public const string Name = "AdhdProgressionPersistentScene";

        public static void Register() => SceneManager.RegisterScene(Name, Build);

        private static void Build()
        {
            // Built inactive, so every field is set before Awake.
            var root = new GameObject("AdhdProgression");
            root.SetActive(false);
            root.AddComponent<ProgressionUIManager>();
            root.SetActive(true);
        }
    }
}
