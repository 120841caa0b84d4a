using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using RALNOFEN.UI.Panels;
using RALNOFEN.Web;
using Serialization;
using Stimuli;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// Builds the start scene with the program's own classes, as the scene file held them: the
    /// MenuManager with the user menu, the modules list and the status panel, and one ModePanel of
    /// each kind the build holds. Also pumps frames and prints the screen, for the start program
    /// and for tests.
    /// </summary>
    public class StartScene
    {
        public MenuManager MenuManager { get; private set; }

        public string DataDirectory { get; private set; }

        private FrameRunner frameRunner;

        /// <summary>
        /// Runs project code inside the next frame, where the program's code always runs (its
        /// awaits then resume on the frame loop, as on Unity's main thread).
        /// </summary>
        public void RunInFrame(Action action)
        {
            frameRunner.Pending.Enqueue(action);
        }

        /// <summary>
        /// Starts a stored battery in the next frame, as the menu's dry run does; the task ends
        /// with the run (true when it ran to its end).
        /// </summary>
        public Task<bool> RunBattery(string batteryName)
        {
            FetchBatteryFiles(batteryName);
            var started = new TaskCompletionSource<Task<bool>>();
            RunInFrame(() => started.SetResult(BatteryManager.RunBattery(BatterySerialization.GetBattery(batteryName), MenuManager, null)));
            Engine.Step();
            return started.Task.Result;
        }

        /// <summary>
        /// Fetches the battery's own files that are not in the cache yet, as a session does before
        /// its batteries run (module files are the modules list's); a failed fetch is reported and
        /// the battery runs without it.
        /// </summary>
        private static void FetchBatteryFiles(string batteryName)
        {
            BatterySerialization.GetAllBatteryDownloadablesRecursive(BatterySerialization.GetBattery(batteryName), out _, out var files);
            var config = new RALNOFENScienceDownloadManagerConfig(null);
            Core.DownloadManager.DownloadManager.Instance.StartDownloads(null, files, Study.RALNOFENScience.ServerCode, config);
            if (!config.WaitForCompletionAsync().Result)
            {
                Debug.LogWarning(Core.DownloadManager.DownloadManager.GetStandardErrorMessage(config.DownloadError, config.DownloadableError));
            }
        }

        private class FrameRunner : MonoBehaviour
        {
            public readonly Queue<Action> Pending = new Queue<Action>();

            private void Update()
            {
                while (Pending.Count > 0) Pending.Dequeue()();
            }
        }

        /// <summary>
        /// Sets the data folder, points the web client at the stand-in server and meter on this
        /// machine, loads the stored batteries and assessments and builds the scene. The first screen
        /// (the user menu) shows after the first frame.
        /// </summary>
        public static StartScene Build(string dataDirectory, string serverDirectory = null)
        {
            var scene = new StartScene { DataDirectory = Path.GetFullPath(dataDirectory) };
            Directory.CreateDirectory(scene.DataDirectory);
            SeedShippedData(scene.DataDirectory);
            Application.persistentDataPath = scene.DataDirectory;

            serverDirectory ??= FindServerDirectory();
            Rest.MessageHandler = new StandInMeter.StandInMeterHandler { InnerHandler = new StandInServer.StandInServerHandler(serverDirectory, scene.DataDirectory) };

            BatterySerialization.SetUser(null);
            BatterySerialization.DeserializeAll();
            AssessmentSerialization.DeserializeAll();
            SystemInitializer.InitializationComplete = true;

            scene.BuildMenu();
            EyeTrackerPart.Build();
            UnityEngine.SceneManagement.SceneManager.RegisterScene(ActivityTestScene.Name, ActivityTestScene.Build);
            UnityEngine.SceneManagement.SceneManager.RegisterScene(GamifiedRunnerTaskScene.Name, GamifiedRunnerTaskScene.Build);
            UnityEngine.SceneManagement.SceneManager.RegisterScene(GamifiedRunnerTaskSceneVoice.Name, GamifiedRunnerTaskSceneVoice.Build);
            GoNoGoGameScene.Register();
            RecollectNBackGameScene.Register();
            ForagingGameScene.Register();
            AdhdProgressionPersistentScene.Register();
            ForagingGameSceneRunner.Register();
            scene.frameRunner = new GameObject("FrameRunner").AddComponent<FrameRunner>();
            return scene;
        }

        /// <summary>
        /// A new data folder starts with what ships (the standard batteries and assessments, the
        /// module files a shipped battery needs, the download cache of the files its stages name),
        /// as an installed program's first run does.
        /// </summary>
        private static void SeedShippedData(string dataDirectory)
        {
            string shipped = FindDataDirectory();
            if (Path.GetFullPath(shipped) == dataDirectory) return;
            foreach (string folder in new[] { "StandardBatteries", "StandardAssessments", "Modules", "Cache" })
            {
                string from = Path.Combine(shipped, folder);
                string to = Path.Combine(dataDirectory, folder);
                if (!Directory.Exists(from) || Directory.Exists(to)) continue;
                Directory.CreateDirectory(to);
                foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                {
                    string copy = Path.Combine(to, Path.GetRelativePath(from, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy);
                }
            }
        }

        /// <summary>
        /// The stand-in server's files: stubs/Server/Data of the repository this program runs from.
        /// </summary>
        public static string FindServerDirectory()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "stubs", "Server", "Data");
                if (Directory.Exists(candidate)) return candidate;
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "stubs", "Server", "Data");
        }

        /// <summary>
        /// The repository's data folder, the default persistentDataPath.
        /// </summary>
        public static string FindDataDirectory()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "data", "StandardBatteries"))) return Path.Combine(dir.FullName, "data");
            }
            return Path.Combine(Directory.GetCurrentDirectory(), "data");
        }

        private void BuildMenu()
        {
            // Built inactive, so every component's fields are set before any Awake runs.
            var root = new GameObject("MenuManager");
            root.SetActive(false);
            MenuManager = root.AddComponent<MenuManager>();

            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            RALNOFENScienceUserIDMenu userMenu = MenuManager.UserIDMenu;
            SetField(userMenu, "userButtonTemplate", MakeUserButtonTemplate(prefabs.transform));
            SetField(userMenu, "userEntrySeparatorTemplate", new GameObject("Separator"));
            ((GameObject)GetField(userMenu, "userEntrySeparatorTemplate")).transform.SetParent(prefabs.transform, false);
            Label((Button)GetField(userMenu, "createNewUserButton"), "Create New User");
            Label((Button)GetField(userMenu, "startButton"), "Start");
            AddText((GameObject)GetField(userMenu, "deviceUnlockedText"), "Device Unlocked");

            ModulesUI modules = MenuManager.ModulesUI;
            var group = new GameObject("ModuleGroup");
            group.transform.SetParent(prefabs.transform, false);
            new GameObject("Rows").transform.SetParent(group.transform, false);
            group.transform.GetChild(0).gameObject.AddComponent<VerticalLayoutGroup>();
            var row = new GameObject("ModuleRow");
            row.transform.SetParent(prefabs.transform, false);
            var rowButton = new GameObject("ModuleButton");
            rowButton.transform.SetParent(prefabs.transform, false);
            Label(rowButton.AddComponent<Button>(), "");
            var rowLabel = new GameObject("ModuleLabel");
            rowLabel.transform.SetParent(prefabs.transform, false);
            rowLabel.AddComponent<Text>();
            SetField(modules, "moduleGroupPrefab", group);
            SetField(modules, "moduleRowPrefab", row);
            SetField(modules, "moduleRowButtonPrefab", rowButton);
            SetField(modules, "moduleRowLabelPrefab", rowLabel);
            Label((Button)GetField(modules, "standardBatteriesButton"), "Standard Batteries");
            Label((Button)GetField(modules, "studyBatteriesButton"), "Study Battery");
            Label((Button)GetField(modules, "serverCodeBatteriesButton"), "Server Code Batteries");

            // One of each ModePanel the build holds (the menu's own are there already).
            var present = new HashSet<Type>(root.GetComponentsInChildren<ModePanel>(true).Select(x => x.GetType()));
            foreach (Type type in typeof(MenuManager).Assembly.GetTypes()
                         .Where(x => typeof(ModePanel).IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters)
                         .OrderBy(x => x.FullName))
            {
                if (present.Contains(type)) continue;
                var panelObject = new GameObject(type.Name);
                panelObject.SetActive(false);
                panelObject.transform.SetParent(root.transform, false);
                panelObject.AddComponent(type);
            }

            root.SetActive(true);
            MenuManager.Refresh();

            BuildTutorialScreens();
        }

        /// <summary>
        /// The tutorial screens the JALVOTIA tasks show before their blocks ("practice",
        /// "remedial", "task"), which they find by the name "ElementsProvider"; each screen is
        /// passed by its Continue button. Built when the build holds those tasks.
        /// </summary>
        private static void BuildTutorialScreens()
        {
            Type providerType = typeof(MenuManager).Assembly.GetType("JALVOTIA.TutorialElementsProvider");
            Type screenType = typeof(MenuManager).Assembly.GetType("JALVOTIA.JalvotiaTutorialScreenViewElements");
            if (providerType == null || screenType == null) return;

            var providerObject = new GameObject("ElementsProvider");
            Component provider = providerObject.AddComponent(providerType);
            FieldInfo elementsField = providerType.GetField("elements");
            var elements = (System.Collections.IDictionary)Activator.CreateInstance(elementsField.FieldType);
            foreach (string key in new[] { "practice", "remedial", "task" })
            {
                var screenObject = new GameObject("Tutorial_" + key);
                screenObject.transform.SetParent(providerObject.transform, false);
                Component screen = screenObject.AddComponent(screenType);
                var continueObject = new GameObject("Continue");
                continueObject.transform.SetParent(screenObject.transform, false);
                Button continueButton = continueObject.AddComponent<Button>();
                Label(continueButton, "Continue");
                screenType.GetProperty("Container").SetValue(screen, screenObject.transform);
                screenType.GetProperty("DefaultTapElement").SetValue(screen, continueButton);
                screenObject.SetActive(false);
                elements.Add(key, screen);
            }
            elementsField.SetValue(provider, elements);
        }

        private static GameObject MakeUserButtonTemplate(Transform parent)
        {
            var template = new GameObject("UserButton");
            template.transform.SetParent(parent, false);
            var button = template.AddComponent<OnlineUserButton>();
            foreach (var (field, label) in new[]
                     {
                         ("deleteButton", "Delete"), ("editSessionButton", "Edit Session"),
                         ("editSessionElementButton", "Edit Element"), ("skipLockoutButton", "Skip Lockout"),
                         ("bypassLockoutButton", "Bypass Lockout"), ("dryRunButton", "Dry Run")
                     })
            {
                Label((Button)GetField(button, field), label);
            }
            // As in the prefab, the delete button sits in the frame that admin access shows.
            ((Button)GetField(button, "deleteButton")).transform.SetParent(((GameObject)GetField(button, "deleteButtonFrame")).transform, false);
            return template;
        }

        private static object GetField(object target, string name) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);

        private static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        private static void Label(Button button, string label)
        {
            if (button == null) return;
            // A scene's buttons draw with an Image, which the menus recolour.
            if (button.GetComponent<Image>() == null) button.targetGraphic = button.gameObject.AddComponent<Image>();
            AddText(button.gameObject, label);
        }

        private static void AddText(GameObject parent, string label)
        {
            if (parent == null) return;
            Text text = parent.GetComponentInChildren<Text>(true);
            if (text == null)
            {
                var textObject = new GameObject("Text");
                textObject.transform.SetParent(parent.transform, false);
                text = textObject.AddComponent<Text>();
            }
            text.text = label;
        }

        #region Running

        /// <summary>
        /// Runs frames until the screen stays the same for a while (or maxSeconds of simulated
        /// time pass). With an output, each screen that differs from the last one printed is
        /// printed as it shows, after a line with the simulated seconds since the frames began.
        /// </summary>
        public void Settle(double maxSeconds = 30, TextWriter output = null)
        {
            string last = null;
            int stable = 0;
            double start = Time.unscaledTimeAsDouble;
            double end = Time.unscaledTime + maxSeconds;
            while (Time.unscaledTime < end)
            {
                Engine.Step();
                string screen = Screen();
                PrintNew(screen, output, start);
                stable = screen == last && Input.QueuedCount == 0 ? stable + 1 : 0;
                last = screen;
                if (stable >= 30) return;
            }
        }

        /// <summary>
        /// Runs frames for the given simulated seconds, printing each new screen as Settle does.
        /// </summary>
        public void Wait(double seconds, TextWriter output = null)
        {
            double start = Time.unscaledTimeAsDouble;
            Engine.RunFor(seconds, () => PrintNew(Screen(), output, start));
        }

        private string lastPrinted;
        private int printCount;

        private void PrintNew(string screen, TextWriter output, double start)
        {
            if (output == null || screen == lastPrinted) return;
            Print(screen, output, FormattableString.Invariant($"--- +{Time.unscaledTimeAsDouble - start:0.00} s"));
        }

        private void Print(string screen, TextWriter output, string header)
        {
            if (header != null) output.WriteLine(header);
            output.WriteLine(screen);
            lastPrinted = screen;
            printCount++;
        }

        /// <summary>
        /// The start's command loop: prints the screen, then runs each command line read until
        /// quit or the end of the input.
        /// </summary>
        public void Run(TextReader input, TextWriter output)
        {
            Print(Screen(), output, null);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!Command(line, output)) return;
            }
        }

        /// <summary>
        /// Runs one command line of the start (click, key, type, wait, show, quit; see README.md)
        /// and prints what it shows: each new screen while its frames run, else the screen as it
        /// stands. False on quit.
        /// </summary>
        public bool Command(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0) return true;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            int printed = printCount;

            switch (command)
            {
                case "quit":
                    return false;
                case "show":
                    break;
                case "click":
                    if (!Click(argument)) output.WriteLine($"! nothing active named {argument}");
                    Settle(30, output);
                    break;
                case "key":
                    if (Enum.TryParse(argument, true, out KeyCode key))
                    {
                        Key(key);
                        Settle(30, output);
                    }
                    else output.WriteLine($"! unknown key {argument}");
                    break;
                case "type":
                    Type(argument);
                    Settle(30, output);
                    break;
                case "wait":
                    if (double.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                    {
                        Wait(seconds, output);
                    }
                    else output.WriteLine($"! not a number of seconds: {argument}");
                    break;
                default:
                    output.WriteLine($"! unknown command {command} (click PATH, key KEYCODE, type TEXT, wait SECONDS, show, quit)");
                    return true;
            }
            // Nothing new showed: the screen as it stands.
            if (printCount == printed) Print(Screen(), output, "---");
            return true;
        }

        /// <summary>
        /// Clicks a GameObject found by path or unique name, else the button labelled so (copies of
        /// one prefab share a name), else the latest text that reads so (a word on a game's
        /// obstacle); false when none is active. "PATH#N" clicks the N-th (from 1) active object
        /// of that path or name, else of that label, in screen order.
        /// </summary>
        public bool Click(string pathOrName)
        {
            GameObject target;
            int hash = pathOrName.LastIndexOf('#');
            if (hash > 0 && int.TryParse(pathOrName.Substring(hash + 1), out int n) && n >= 1)
            {
                target = Nth(pathOrName.Substring(0, hash), n);
            }
            else
            {
                target = Engine.FindGameObject(pathOrName, false)
                    ?? UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.isActiveAndEnabled && Label(x) == pathOrName)?.gameObject
                    ?? UnityEngine.Object.FindObjectsOfType<Text>().LastOrDefault(x => x.isActiveAndEnabled && x.text == pathOrName)?.gameObject
                    ?? UnityEngine.Object.FindObjectsOfType<TMP_Text>().LastOrDefault(x => x.isActiveAndEnabled && x.text == pathOrName)?.gameObject;
            }
            if (target == null) return false;
            Input.QueueClick(target);
            return true;
        }

        /// <summary>
        /// The N-th active object, in screen order, of this path or name, else of the buttons
        /// labelled so, else of the texts that read so; null when there are fewer.
        /// </summary>
        private static GameObject Nth(string pathOrName, int n)
        {
            string path = pathOrName.TrimStart('/');
            List<GameObject> active = Engine.GameObjects.Where(x => x.activeInHierarchy).ToList();
            List<GameObject> found = active.Where(x => path.Contains('/') ? Engine.PathOf(x) == path || Engine.PathOf(x).EndsWith("/" + path, StringComparison.Ordinal) : x.name == path).ToList();
            if (found.Count == 0) found = active.Where(x => x.GetComponent<Button>() is Button button && button.isActiveAndEnabled && Label(button) == pathOrName).ToList();
            if (found.Count == 0) found = active.Where(x => Reads(x, pathOrName)).ToList();
            return n <= found.Count ? found[n - 1] : null;
        }

        /// <summary>
        /// A button's label: its uGUI text, else its TextMeshPro text.
        /// </summary>
        private static string Label(Button button) => button.GetComponentInChildren<Text>()?.text ?? button.GetComponentInChildren<TMP_Text>()?.text;

        /// <summary>
        /// Whether the object holds an active text (uGUI or TextMeshPro) that reads so.
        /// </summary>
        private static bool Reads(GameObject go, string label) =>
            go.GetComponent<Text>() is Text text && text.isActiveAndEnabled && text.text == label
            || go.GetComponent<TMP_Text>() is TMP_Text tmp && tmp.isActiveAndEnabled && tmp.text == label;

        public void Key(KeyCode key) => Input.QueueKey(key);

        /// <summary>
        /// Types into the input field on screen (the selected one, else the first active one), else
        /// as typed keys.
        /// </summary>
        public bool Type(string text)
        {
            InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(x => x.isActiveAndEnabled && x.interactable);
            if (field != null)
            {
                field.text += text;
                return true;
            }
            TMP_InputField tmpField = UnityEngine.Object.FindObjectsOfType<TMP_InputField>().FirstOrDefault(x => x.isActiveAndEnabled && x.interactable);
            if (tmpField != null)
            {
                tmpField.text += text;
                return true;
            }
            // No input field: the text is typed as keys (Input.inputString), as an on-screen keyboard reads them.
            Input.QueueText(text);
            return true;
        }

        /// <summary>
        /// The active texts, buttons, pictures (an image by its sprite's name, a sprite renderer by
        /// its sprite's name and position, a stimulus shape by its colour and kind) and sliders (by
        /// their value) with their paths, one a line; a colour other than plain white follows the
        /// kind in brackets.
        /// </summary>
        public string Screen()
        {
            var lines = new List<string>();
            foreach (GameObject go in Engine.GameObjects.Where(x => x.activeInHierarchy))
            {
                string path = Engine.PathOf(go);
                var button = go.GetComponent<Button>();
                if (button != null && button.isActiveAndEnabled)
                {
                    lines.Add($"[button{(button.interactable ? "" : ", disabled")}{Tint(button.image)}] {path}: {Label(button) ?? ""}");
                    continue;
                }
                if (go.GetComponentInParent<Button>() != null) continue;

                var text = go.GetComponent<Text>();
                if (text != null && text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
                {
                    lines.Add($"[text{Tint(text)}] {path}: {OneLine(text.text)}");
                }
                var tmp = go.GetComponent<TMP_Text>();
                if (tmp != null && tmp.isActiveAndEnabled && !string.IsNullOrEmpty(tmp.text))
                {
                    lines.Add($"[text{Tint(tmp)}] {path}: {OneLine(tmp.text)}");
                }
                var image = go.GetComponent<Image>();
                if (image != null && image.isActiveAndEnabled && image.sprite != null)
                {
                    lines.Add($"[image{Tint(image)}] {path}: {image.sprite.name}");
                }
                var sprite = go.GetComponent<SpriteRenderer>();
                if (sprite != null && sprite.enabled)
                {
                    Vector3 position = go.transform.position;
                    lines.Add(FormattableString.Invariant($"[sprite{Tint(sprite.color)}] {path}: {(sprite.sprite != null ? sprite.sprite.name + " " : "")}at ({position.x:0}, {position.y:0})"));
                }
                var shape = go.GetComponent<PolyRules.Shape>();
                if (shape != null && shape.isActiveAndEnabled && shape.Instructions != null)
                {
                    lines.Add($"[shape] {path}: {shape.Instructions.InnerColor} {shape.Instructions.Shape}");
                }
                var slider = go.GetComponent<Slider>();
                if (slider != null && slider.isActiveAndEnabled)
                {
                    lines.Add($"[slider] {path}: {slider.value:0.##}");
                }
                var input = go.GetComponent<InputField>();
                if (input != null && input.isActiveAndEnabled)
                {
                    lines.Add($"[input] {path}: {input.text}");
                }
            }
            return string.Join("\n", lines);
        }

        private static string Tint(Graphic graphic) => graphic == null ? "" : Tint(graphic.color);

        /// <summary>
        /// ", #RRGGBB" (and AA when not opaque) for a colour other than plain white; "" for white.
        /// </summary>
        private static string Tint(Color color)
        {
            Color32 c = color;
            if (c.r == 255 && c.g == 255 && c.b == 255 && c.a == 255) return "";
            return c.a == 255 ? $", #{c.r:X2}{c.g:X2}{c.b:X2}" : $", #{c.r:X2}{c.g:X2}{c.b:X2}{c.a:X2}";
        }

        private static string OneLine(string text) => text.Replace("\r", "").Replace("\n", " / ");

        #endregion
    }
}
