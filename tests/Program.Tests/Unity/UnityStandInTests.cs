using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.Unity
{
    /// <summary>The stand-in behaviour other parts' jobs rest on: lifecycle order, coroutine timing, scene filling, clicks.</summary>
    [Collection("Unity frame loop")]
    public class UnityStandInTests
    {
        class Recorder : MonoBehaviour
        {
            public readonly List<string> Calls = new List<string>();
            void Awake() => Calls.Add("Awake");
            void OnEnable() => Calls.Add("OnEnable");
            void Start() => Calls.Add("Start");
            void Update() { if (!Calls.Contains("Update")) Calls.Add("Update"); }
            void OnDisable() => Calls.Add("OnDisable");
            void OnDestroy() => Calls.Add("OnDestroy");
        }

        [Fact]
        public void LifecycleRunsInUnityOrderAndDestroyedObjectsEqualNull()
        {
            Frames.Reset();
            var go = new GameObject("r");
            var r = go.AddComponent<Recorder>();
            Assert.Equal(new[] { "Awake", "OnEnable" }, r.Calls);
            Frames.Run();
            go.SetActive(false);
            Object.Destroy(go);
            Assert.True(go != null);
            Frames.Run();
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "OnDisable", "OnDestroy" }, r.Calls);
            Assert.True(go == null && r == null);
        }

        class Waiter : MonoBehaviour
        {
            public float ResumedAt = -1;
            public IEnumerator Wait() { yield return new WaitForSeconds(0.5f); ResumedAt = Time.time; }
        }

        [Fact]
        public void WaitForSecondsResumesOnTheFirstFrameAtOrPastItsTime()
        {
            Frames.Reset();
            var w = new GameObject("w").AddComponent<Waiter>();
            w.StartCoroutine(w.Wait());
            Frames.RunSeconds(0.45);
            Assert.Equal(-1, w.ResumedAt);
            Frames.RunSeconds(0.1);
            Assert.InRange(w.ResumedAt, 0.5f, 0.5f + 1f / 60f + 1e-4f);
        }

        class Panel : MonoBehaviour
        {
            public Button okButton;
            [SerializeField] private Text label;
            public List<Button> choices;
            public Color tint;
            public Text Label => label;
        }

        [Fact]
        public void NewComponentsGetSceneObjectsAndTheirSceneJson()
        {
            Frames.Reset();
            var dir = Path.Combine(Application.persistentDataPath, "Resources");
            Directory.CreateDirectory(Path.Combine(dir, "Scene"));
            File.WriteAllText(Path.Combine(dir, "Scene", "Panel.json"),
                "{\"tint\":{\"r\":1,\"g\":0,\"b\":0,\"a\":1},\"label\":{\"m_Text\":\"Ready\"},\"choices\":[{\"name\":\"Left\"},{\"name\":\"Right\"}]}");
            var old = Resources.Root;
            Resources.Root = dir;
            try
            {
                var p = new GameObject("Panel").AddComponent<Panel>();
                Assert.NotNull(p.okButton);
                Assert.Equal("Panel/okButton", Engine.PathOf(p.okButton.gameObject));
                Assert.Equal("Ready", p.Label.text);
                Assert.Equal(Color.red, p.tint);
                Assert.Equal(new[] { "Left", "Right" }, p.choices.ConvertAll(b => b.name));
            }
            finally { Resources.Root = old; }
        }

        [Fact]
        public void ClickReachesOnlyActiveInteractableButtons()
        {
            Frames.Reset();
            var button = new GameObject("Canvas").AddComponent<Button>();
            button.name = "Ok";
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            Assert.True(Ui.Click("Ok"));
            button.interactable = false;
            Ui.Click("Ok");
            button.interactable = true;
            button.gameObject.SetActive(false);
            Assert.False(Ui.Click("Ok"));
            Assert.Equal(1, clicks);
        }
    }
}
