using DorbeDex.Garrerix;
using DorbeDex.Garrerix.Audio;
using DorbeDex.Garrerix.NBack;
using DorbeDex.Garrerix.Scene;
using DorbeDex.Garrerix.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// The Garrerix n-back game scene ("RecollectNBackGameScene"), as the scene file held it: the
    /// level's sounds and music, the game camera over the Bronze level's flat spline, the runner on
    /// a long ground, the row of n-back slots ("NBack Objects") the gems go into, one every
    /// SlotSpacing units above the ground, the level's end after them, the progress ring and the
    /// n-back game manager (values in src/Resources/Scene). GameSceneManager loads it when a
    /// RecollectNBackGamified stage begins.
    /// </summary>
    public static class RecollectNBackGameScene
    {
        public const string Name = "RecollectNBackGameScene";
        public const int Slots = 16;
        public const float FirstSlotX = 12f;
        public const float SlotSpacing = 12f;
        public const float GroundTop = -5f;

        public static void Register() => SceneManager.RegisterScene(Name, Build);

        private static void Build()
        {
            // Built inactive, so every field is set before the first Awake.
            var root = new GameObject("RecollectNBackGame");
            root.SetActive(false);
            root.AddComponent<SoundAssetProvider>();
            root.AddComponent<MusicManager>();

            GameObject camera = Child(root, "Main Camera", 0, 0);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographicSize = GarrerixCamera.ORIGINAL_ORTHO_SIZE;
            camera.AddComponent<BoxCollider2D>().isTrigger = true;
            camera.AddComponent<Rigidbody2D>().isKinematic = true;
            camera.AddComponent<GarrerixCamera>();

            GameObject player = Child(root, "Player", 0, GroundTop + 1f);
            player.tag = "Player";
            player.AddComponent<Animator>();
            Rigidbody2D body = player.AddComponent<Rigidbody2D>();
            body.gravityScale = 3f;
            body.constraints = RigidbodyConstraints2D.FreezeRotation;
            player.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
            player.AddComponent<PlayerSounds>();
            player.AddComponent<Player>();

            float end = FirstSlotX + Slots * SlotSpacing;
            GameObject ground = Child(root, "Ground", end / 2f, GroundTop - 1f);
            ground.layer = LayerMask.NameToLayer("RecollectGround");
            ground.AddComponent<BoxCollider2D>().size = new Vector2(end + 60f, 2f);

            GameObject level = Child(root, "Level", 0, 0);
            level.AddComponent<SceneDifficultyController>();
            GameObject bronze = Child(level, "Bronze", 0, 0);
            bronze.AddComponent<Spline2D>();
            bronze.GetComponent<EdgeCollider2D>().points = new[] { new Vector2(-100f, 0f), new Vector2(end + 100f, 0f) };

            GameObject slots = Child(root, "NBack Objects", 0, 0);
            for (int i = 0; i < Slots; i++)
            {
                GameObject slot = Child(slots, "Slot " + i, FirstSlotX + i * SlotSpacing, GroundTop + 3.5f);
                slot.AddComponent<Animator>();
                slot.AddComponent<BoxCollider2D>().isTrigger = true;
                slot.AddComponent<NBackObjControl>();
            }

            GameObject endLevel = Child(root, "End", end, 0);
            BoxCollider2D endTrigger = endLevel.AddComponent<BoxCollider2D>();
            endTrigger.isTrigger = true;
            endTrigger.size = new Vector2(1f, 20f);
            endLevel.AddComponent<EndLevel>();

            Child(root, "HUD", 0, 0).AddComponent<ProgressIndicator>();
            Child(root, "NBackGame", 0, 0).AddComponent<NBackGameManager>();
            root.SetActive(true);
        }

        private static GameObject Child(GameObject parent, string name, float x, float y)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            child.transform.position = new Vector3(x, y, 0f);
            return child;
        }
    }
}
