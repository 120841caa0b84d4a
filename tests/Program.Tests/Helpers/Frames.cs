using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The frame loop, input queue and scene are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>Tests that drive the Unity stand-in's frame loop share this collection.</summary>
    [CollectionDefinition("Unity frame loop", DisableParallelization = true)]
    public class UnityFrameLoopCollection { }

    /// <summary>Pumps the stand-in's frame loop (1/60 s of simulated time a frame).</summary>
    public static class Frames
    {
        /// <summary>A fresh scene: every object gone, time at zero, input empty, persistentDataPath a new temp folder.</summary>
        public static string Reset()
        {
            Engine.Reset();
            Engine.ThrowExceptions = false;
            var dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            Application.persistentDataPath = dir;
            return dir;
        }
        public static void Run(int frames = 1) => Engine.Run(frames);
        public static void RunSeconds(double seconds) => Engine.RunFor(seconds);
        /// <summary>Runs frames until the condition holds or maxSeconds of simulated time pass; returns whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, double maxSeconds = 10) => Engine.RunUntil(condition, maxSeconds);
        /// <summary>Exceptions project code threw inside the loop (logged, as Unity does) since the last Reset.</summary>
        public static IReadOnlyList<Exception> Exceptions => Engine.Exceptions;
    }

    /// <summary>Scripted input: clicks by GameObject path or unique name, key presses, typed text.</summary>
    public static class Ui
    {
        /// <summary>An active GameObject by path ("Root/Child") or unique name; null when none.</summary>
        public static GameObject Find(string pathOrName) => Engine.FindGameObject(pathOrName, false);
        public static GameObject FindIncludingInactive(string pathOrName) => Engine.FindGameObject(pathOrName, true);
        /// <summary>The first active GameObject of this name (copies of one prefab share a name); null when none.</summary>
        public static GameObject Active(string name) => Engine.GameObjects.FirstOrDefault(x => x.name == name && x.activeInHierarchy);
        /// <summary>The first component of this type in the scene, active or not.</summary>
        public static T Component<T>() where T : Component => Engine.GameObjects.Select(x => x.GetComponent<T>()).First(x => x != null);
        /// <summary>The first interactable Button on an active GameObject of this name; null when none.</summary>
        public static UnityEngine.UI.Button ActiveButton(string name) =>
            Engine.GameObjects.Where(x => x.name == name && x.activeInHierarchy)
                .Select(x => x.GetComponent<UnityEngine.UI.Button>()).FirstOrDefault(x => x != null && x.interactable);

        /// <summary>Clicks the object (its Button's onClick, else its pointer handlers) and runs two frames; returns whether the click reached a handler.</summary>
        public static bool Click(string pathOrName)
        {
            var go = Find(pathOrName) ?? FindIncludingInactive(pathOrName) ?? throw new ArgumentException("No GameObject '" + pathOrName + "'. Active: " + string.Join(", ", ActiveNames()));
            return Click(go);
        }
        public static bool Click(GameObject go)
        {
            Input.QueueClick(go);
            Engine.Run(2);
            return Input.LastClickHandled;
        }
        /// <summary>Presses a key: down for one frame, up the next.</summary>
        public static void Key(KeyCode key) { Input.QueueKey(key); Engine.Run(2); }
        /// <summary>Types text into the selected input field (and Input.inputString).</summary>
        public static void Type(string text) { Input.QueueText(text); Engine.Run(1); }

        /// <summary>The texts on screen: active Text and TextMeshPro components.</summary>
        public static List<string> Texts() => Engine.GameObjects.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<UnityEngine.UI.Text>().Where(t => t.enabled).Select(t => t.text)
                .Concat(g.GetComponents<TMPro.TMP_Text>().Where(t => t.enabled).Select(t => t.text)))
            .Where(t => !string.IsNullOrEmpty(t)).ToList();
        /// <summary>Paths of the active, interactable buttons.</summary>
        public static List<string> Buttons() => Engine.GameObjects.Where(g => g.activeInHierarchy)
            .Where(g => g.GetComponent<UnityEngine.UI.Button>() is UnityEngine.UI.Button b && b.enabled && b.IsInteractable())
            .Select(Engine.PathOf).ToList();
        static IEnumerable<string> ActiveNames() => Engine.GameObjects.Where(g => g.activeInHierarchy).Select(g => g.name).Take(50);
    }
}
