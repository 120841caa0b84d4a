using System.Collections.Generic;
using GamifiedRunnerTask;
using Listen.Environment;
using MoreMountains.InfiniteRunnerEngine;
using MoreMountains.Tools;
using Mtree;
using RALNOFEN.Audio;
using TMPro;
using TutorialBKB;
using UnityEngine;
using UnityEngine.UI;
using static Start.GamifiedRunnerTaskScene;

namespace Start
{
    /// <summary>
    /// The "GamifiedRunnerTaskSceneVoice" game scene of the voice runner (the gamified BKB and BUC
    /// stages): the VoiceRunnerGameManager with its BKB tutorial, clip player, feedback sounds and
    /// word obstacle prefab, the LevelManager with the runner prefab and the starting position, an
    /// ObstacleSpawner with no prefabs (the game spawns its own obstacles), the HUD and end popup,
    /// and the Listen scenery: the ground strip with trees, plants, mushrooms and rocks that turn
    /// from dead to alive as the score rises. The tutorial has its text and skip button on the
    /// canvas, and its panel followed down the lane by a word obstacle.
    /// </summary>
    public static class GamifiedRunnerTaskSceneVoice
    {
        public const string Name = "GamifiedRunnerTaskSceneVoice";

        /// <summary>
        /// Where the word choices stand around an obstacle, in the runner's answer order (Left,
        /// Right, Up, Down): a tap is read as the direction from a point 1.5 above the lane.
        /// </summary>
        private static readonly (string name, Vector3 position)[] Words =
        {
            ("Left", new Vector3(-2, 1.5f, 0)), ("Right", new Vector3(2, 1.5f, 0)), ("Up", new Vector3(0, 3.5f, 0)), ("Down", new Vector3(0, -0.5f, 0))
        };

        public static void Build()
        {
            // Prefabs stand under an inactive holder, so only their copies come alive.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
            Camera camera = cameraObject.AddComponent<Camera>();
            cameraObject.transform.position = new Vector3(0, 1.5f, -6);
            var cameraTarget = new GameObject("CameraTarget");
            cameraTarget.transform.position = new Vector3(0, 2, -3);

            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            var hud = Child(canvas, "HUD");
            hud.SetActive(false);
            ScoreCalculator score = BuildScore(hud, prefabs);
            RunnerTimer timer = BuildTimer(hud);
            GameObject endScreen = BuildEndScreen(canvas);

            var start = new GameObject("StartingPosition");
            StartingPosition startingPosition = start.AddComponent<StartingPosition>();

            var spawnerObject = new GameObject("ObstacleSpawner");
            spawnerObject.SetActive(false);
            ObstacleSpawner spawner = spawnerObject.AddComponent<ObstacleSpawner>();
            Wire(spawner, "spawnPoint", Child(spawnerObject, "SpawnPoint").transform);
            Wire(spawner, "prefabs", new GameObject[0]);
            var obstacleSpawnPoint = new GameObject("ObstacleSpawnPoint");

            LevelManager level = BuildLevel(prefabs, startingPosition, score, timer);
            // Obstacles spawn up to a sentence, a reaction time and the time between trials ahead
            // (some 40 units at speed 10); those 15 units behind the runner are recycled.
            Wire(level, "recycleBounds", new Bounds(new Vector3(0, 0, 40), new Vector3(40, 30, 100)));

            // The game manager clears its own children on Awake, so what it uses stands elsewhere.
            var gameObject = new GameObject("VoiceRunnerGameManager");
            gameObject.SetActive(false);
            gameObject.AddComponent<AudioSource>();
            gameObject.AddComponent<RALNOFENClipPlayer>();
            BKBGameTutorial tutorial = gameObject.AddComponent<BKBGameTutorial>();
            Wire(tutorial, "gameCamera", camera);
            Wire(tutorial, "cameraTarget", cameraTarget.transform);
            BuildTutorial(tutorial, canvas, camera);
            VoiceRunnerGameManager game = gameObject.AddComponent<VoiceRunnerGameManager>();
            Wire(game, "endScreenPopUp", endScreen);
            Wire(game, "ObstaclePrefab", Obstacle(prefabs, camera));
            Wire(game, "obstacleSpawnPoint", obstacleSpawnPoint.transform);
            Wire(game, "gameCamera", camera);
            Wire(game, "HUD", hud);
            Wire(game, "m_goodClip", Tone("Good", 880));
            Wire(game, "m_badClip", Tone("Bad", 220));

            level.gameObject.SetActive(true);
            spawnerObject.SetActive(true);
            BuildScenery(prefabs, camera);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The obstacle that carries the word choices on a world-space canvas and comes at the
        /// runner at the level's speed.
        /// </summary>
        private static GameObject Obstacle(GameObject prefabs, Camera camera)
        {
            var obstacle = Child(prefabs, "ObstacleBKB");
            obstacle.AddComponent<MMPoolableObject>();
            obstacle.AddComponent<OutOfBoundsRecycle>();
            WordObstacle(obstacle, camera);
            MovesDownLane(obstacle);
            return obstacle;
        }

        /// <summary>
        /// The BKB tutorial's text and skip button on the canvas, and its panel, inactive until the
        /// tutorial begins, 15 units ahead, coming at the runner at the level's speed with its word
        /// obstacle: the tutorial places the obstacle along the panel's -x, which points down the
        /// lane.
        /// </summary>
        private static void BuildTutorial(BKBGameTutorial tutorial, GameObject canvas, Camera camera)
        {
            var textContainer = Child(canvas, "TutorialUI");
            Wire(tutorial, "tutoText", Child(textContainer, "TutorialText").AddComponent<TextMeshProUGUI>());
            textContainer.SetActive(false);
            Wire(tutorial, "tutoTextContainer", textContainer);
            var skip = Child(canvas, "SkipTutorialButton");
            Child(skip, "Text").AddComponent<Text>().text = "Skip";
            Wire(tutorial, "skipTutorialButton", skip.AddComponent<Button>());
            skip.SetActive(false);
            Wire(tutorial, "highlightObjects", new GameObject[0]);

            var panelObject = new GameObject("TutorialPanel");
            panelObject.SetActive(false);
            panelObject.transform.position = new Vector3(0, 0, 15);
            panelObject.transform.rotation = Quaternion.Euler(0, 90, 0);
            var panel = panelObject.AddComponent<GamifiedRunnerTaskResponseElementsTuto>();
            MovesDownLane(panelObject);
            var obstacle = Child(panelObject, "TutorialObstacle");
            obstacle.transform.localRotation = Quaternion.Euler(0, -90, 0);
            Wire(tutorial, "currentPanel", new RunnerGameTutorial.TutoPanel { panel = panel, obstacle = WordObstacle(obstacle, camera) });
        }

        /// <summary>
        /// Makes the object a word obstacle, its word choices on a world-space canvas.
        /// </summary>
        private static GamifiedRunnerTaskResponseElementsBKB WordObstacle(GameObject obstacle, Camera camera)
        {
            var elements = obstacle.AddComponent<GamifiedRunnerTaskResponseElementsBKB>();

            var board = Child(obstacle, "Words");
            Canvas canvas = board.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.worldCamera = camera;
            var texts = new List<Text>();
            var circles = new List<Image>();
            foreach (var (name, position) in Words)
            {
                // SetResponses shows a word's holder, two levels above its text.
                var holder = Child(board, name);
                holder.transform.localPosition = position;
                var circle = Child(holder, "Circle");
                circles.Add(circle.AddComponent<Image>());
                texts.Add(Child(circle, "Word").AddComponent<Text>());
                holder.SetActive(false);
            }
            Wire(elements, "_responses", texts.ToArray());
            Wire(elements, "_responseCircles", circles.ToArray());
            Wire(elements, "_particles", new[] { Child(obstacle, "Particles").AddComponent<ParticleSystem>() });
            return elements;
        }

        /// <summary>
        /// The Listen scenery: a ground strip moving at the level's speed that spawns pooled trees,
        /// plants, mushrooms and rocks beside the lane, their shared material colours, and the sky.
        /// </summary>
        private static void BuildScenery(GameObject prefabs, Camera camera)
        {
            var materials = new GameObject("SharedMaterialHandler");
            SharedMaterialHandler materialHandler = materials.AddComponent<SharedMaterialHandler>();

            var spawnerObject = new GameObject("EnvironmentObjectSpawner");
            spawnerObject.SetActive(false);
            EnvironmentObjectSpawner spawner = spawnerObject.AddComponent<EnvironmentObjectSpawner>();
            Wire(spawner, "materialHandler", materialHandler);
            Wire(spawner, "container", new GameObject("Environment").transform);
            Wire(spawner, "gameCamera", camera);
            // Weights out of 100, in the order of the prefabs.
            Wire(spawner, "probabilities", new List<int> { 40, 25, 20, 15 });
            Wire(spawner, "prefabs", new List<EnvironmentObject>
            {
                Plant<TreeEnv>(prefabs, "Tree", 2f, Template(Trunk(5f, 0.4f), Function<BranchFunction>(f => { f.number = 3; f.length = 2.5f; }), Leaves(4, 1f))),
                Plant<PlantEnv>(prefabs, "Plant", 1f, Template(Trunk(1.5f, 0.1f), Function<GrowFunction>(f => f.length = 0.8f), Leaves(6, 0.6f))),
                Plant<MushroomEnv>(prefabs, "Mushroom", 0.5f, Template(Trunk(0.8f, 0.15f), Leaves(1, 1.2f))),
                Rock(prefabs)
            });

            var ground = new GameObject("Ground");
            ground.SetActive(false);
            // The strip is 30 wide with the lane in its middle, and starts behind the camera.
            ground.transform.position = new Vector3(-15, -0.5f, -10);
            GroundMeshGenerator generator = ground.AddComponent<GroundMeshGenerator>();
            Wire(generator, "meshFilter", ground.AddComponent<MeshFilter>());
            Wire(generator, "meshRend", ground.AddComponent<MeshRenderer>());
            Wire(generator, "envObjSpawner", spawner);
            Wire(generator, "groundGradient", Gradient(new Color(0.35f, 0.3f, 0.2f), new Color(0.5f, 0.6f, 0.3f)));
            Wire(generator, "healthGradient", Health());
            Wire(generator, "environmentSlope", AnimationCurve.EaseInOut(0, 1, 1, 0));
            MovesDownLane(ground);

            new GameObject("Sky").AddComponent<SkyboxMotion>();

            spawnerObject.SetActive(true);
            ground.SetActive(true);
        }

        /// <summary>
        /// A scenery object whose mesh its tree template grows, dead (0) to alive (1), with the
        /// shared material in its renderer's second slot.
        /// </summary>
        private static EnvironmentObject Plant<T>(GameObject prefabs, string name, float deadZone, TreeTemplate template) where T : EnvironmentObjectMTree
        {
            var plant = Child(prefabs, name);
            T environmentObject = plant.AddComponent<T>();
            Wire(environmentObject, "treeTemplate", template);
            Wire(environmentObject, "meshFilter", plant.AddComponent<MeshFilter>());
            Wire(environmentObject, "thisRenderer", Renderer(plant, name));
            Wire(environmentObject, "deadZoneDistance", deadZone);
            Wire(environmentObject, "colorGradient", Health());
            Wire(environmentObject, "originalColor", new Color(0.4f, 0.35f, 0.3f));
            Wire(environmentObject, "changedColor", new Color(0.3f, 0.8f, 0.3f));
            return environmentObject;
        }

        /// <summary>
        /// A rock picks one of its meshes and materials and never changes with the score.
        /// </summary>
        private static EnvironmentObject Rock(GameObject prefabs)
        {
            var rock = Child(prefabs, "Rock");
            Rock environmentObject = rock.AddComponent<Rock>();
            Wire(environmentObject, "meshFilter", rock.AddComponent<MeshFilter>());
            Wire(environmentObject, "meshRenderer", Renderer(rock, "Rock"));
            Wire(environmentObject, "rockMeshes", new List<Mesh> { new Mesh { name = "Rock" } });
            Wire(environmentObject, "rockMats", new List<Material> { new Material((Shader)null) { name = "Rock" } });
            Wire(environmentObject, "sharedMaterial", null);
            Wire(environmentObject, "deadZoneDistance", 1f);
            return environmentObject;
        }

        private static MeshRenderer Renderer(GameObject owner, string name)
        {
            MeshRenderer renderer = owner.AddComponent<MeshRenderer>();
            renderer.materials = new[] { new Material((Shader)null) { name = name }, new Material((Shader)null) { name = name + " (shared)" } };
            return renderer;
        }

        private static TreeTemplate Template(params TreeFunctionAsset[] functions)
        {
            var template = ScriptableObject.CreateInstance<TreeTemplate>();
            template.treeFuncAssets = new List<TreeFunctionAsset>(functions);
            return template;
        }

        private static T Function<T>(System.Action<T> set) where T : TreeFunctionAsset
        {
            var function = ScriptableObject.CreateInstance<T>();
            set(function);
            return function;
        }

        private static TrunkFunction Trunk(float length, float radius) => Function<TrunkFunction>(f => { f.length = length; f.radius = radius; });

        private static LeafFunction Leaves(int number, float size) => Function<LeafFunction>(f => { f.number = number; f.size = size; });

        /// <summary>
        /// From the grey of a dead world (0) to the green of a living one (1).
        /// </summary>
        private static Gradient Health() => Gradient(new Color(0.45f, 0.42f, 0.4f), new Color(0.25f, 0.75f, 0.3f));

        private static Gradient Gradient(Color from, Color to)
        {
            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(from, 0), new GradientColorKey(to, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
            return gradient;
        }

        /// <summary>
        /// A quarter-second sine tone, the feedback sound of a right (high) or wrong (low) answer.
        /// </summary>
        private static AudioClip Tone(string name, float frequency)
        {
            const int rate = 44100;
            var samples = new float[rate / 4];
            for (int i = 0; i < samples.Length; i++) samples[i] = 0.3f * Mathf.Sin(2 * Mathf.PI * frequency * i / rate);
            AudioClip clip = AudioClip.Create(name, samples.Length, 1, rate, false);
            clip.SetData(samples, 0);
            return clip;
        }
    }
}
